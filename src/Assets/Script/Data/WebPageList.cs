using System;
using briteren.framework.localsave;

namespace app.data.master
{
	/// <summary>
	/// Holds one string per page; each is null until assigned.
	/// </summary>
	[Serializable]
	public class WebPage
	{
		public string download;
		public string modelChangeGuid;
		public string modelChangeCodePublication;
		public string privacyPolicy;
		public string termsOfUse;
		public string support;
		public string copyRigh;
		public string credit;
	};
}
