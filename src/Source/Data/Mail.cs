/*
 * Stores mails keyed by mid and derives read, new and attachment states from each mail's header.
 * Mails wraps the dictionary with an indexer, a count of unread mails and a sort that puts the
 * highest id first. Mail.save writes a mail back into the shared DataInterface.mails value and
 * forces a change notification. MailHeader.offered decides both the read state and whether an
 * attachment has been received.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using briteren.framework.localsave;

namespace app.data
{
	[Serializable]
	public class Mails : PlayerPrefsData
	{
		public Dictionary<int,Mail>		_ = new Dictionary<int,Mail>();

		public Mails()
		{
		}

		public Mail		this[ int mid ]
		{
			// The getter throws KeyNotFoundException for an unknown mid; the setter adds a new
			// mail or replaces an existing one.
			get { return _[ mid ]; }
			set { _[mid] = value; }
		}

		public	int		Count
		{
			get { return _.Count; }
		}

		public	int	新着メール数
		{
			get 
			{
				int	数 = 0;
				foreach( Mail mail in _.Values )
				{
					if( mail.新着 )数 ++;
				}		
				return 数;
			}
		}

		public void remove(Mail mail)
		{
		}

		public	List<Mail>	sort()
		{
			List<Mail>	list = new List<Mail>();
			foreach( var pair in this._ )
			{
				list.Add( pair.Value );
			}

			// Sorts ascending by mid, then reverses, so mids 3,1,2 come out as 3,2,1.
			list.Sort( ( a, b ) => a.mid - b.mid );
			list.Reverse();
			
			return	list;
		}
	}

	[Serializable]
	public class Mail
	{
		public int mid;
		public MailHeader header;
		public string body = null;

		public Mail()
		{

		}

		public string	件名 { get { return header.subject; } }
		public bool 新着			{ get { return !既読; } }
		/// <summary>
		/// A mail counts as read once offered is 1 or 2, or once a body has been loaded.
		/// </summary>
		public bool 既読			{ get { return header.offered >= 1 || !string.IsNullOrEmpty(this.body); } }
		public int 添付物種類		{ get { return header.type ; } }
		/// <summary>
		/// Only type 2 (present distribution) or higher counts as carrying an attachment.
		/// </summary>
		public bool 添付物有り		{ get { return 添付物種類 >= 2;} }
		/// <summary>
		/// Setting true sets offered to 2; setting false leaves the header unchanged.
		/// </summary>
		public bool 添付物受け取り済み { get{ return (header.offered == 2); } set{ if( value )header.offered = 2; } }

		public DateTime receivedTime { get { return header.date.ToDateTime(); } }

		public	string	from { get { return "運営より" ; } }

		public void		save()
		{
			Mails mails = DataInterface.mails.Value;
			mails[this.mid] = this;
			// Forces notify because the Mails reference itself is unchanged, so a plain assignment
			// might not reach subscribers.
			DataInterface.mails.SetValueAndForceNotify( mails );
		}
	}

	[Serializable]
	public class MailHeader
	{
		public string	subject;
		public int		fav = 0;		// お気に入りフラグ
		public int		offered = 0;	// オファーフラグ : (0:未取得, 1:読(未受取), 2:読(受取済))
		public string	date;			// データの送られた日()
		public int		type = 0;		// type : (0:トピックス, 1:データ貼り付け, 2:プレゼント配布)
	}
}
