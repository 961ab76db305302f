/*
 * Keeps the header's player panel in step with DataInterface.playerInfo. Start subscribes for the
 * lifetime of the GameObject, and each value sets the name, builds a PlayerAttribute from camp and
 * crowns and shows the rank. For linked accounts it also builds the leader thumbnail from
 * leaderInfo. The name setter removes "公認" from the name and shows the recognition mark only when
 * that text was present.
 */
using UnityEngine;

using app.ui.parts;
using app.scene.maingame.status;
using app.scene.maingame.common;

using UnityEngine.UI;
using UniRx;
using app.data;

namespace app.scene.maingame.header
{
	//--------------------------
	/// <summary>
	/// プレイヤーステータス
	/// </summary>
	//--------------------------
	public class PlayerInfomation : Scene.Object 
	{
		[SerializeField]
		private Text _playerNameText = null;

		[SerializeField]
		private GameObject _officialRecognition = null;

		[SerializeField]
		private GameObject _playerAttributeAnchor = null;
		private PlayerAttribute _playerAttribute = null;

		[SerializeField]
		private Text _playerRankText = null;

		[SerializeField]
		private GameObject _leaderThumbnailAnchor = null;
		private MonsterThumbnail _leaderThumbnail = null;

		public static string NO_LINK2PAD_RANK = "0";

		string playerName
		{ 
			set
			{
				Debug.Assert(_playerNameText != null);

				// Replace removes every occurrence of "公認" before display and turns the mark on;
				// any other name turns the mark off. A null name throws at Contains.
				if(value.Contains("公認"))
				{
					value = value.Replace("公認", string.Empty);
					_officialRecognition.SetActive(true);
				}
				else
				{
					_officialRecognition.SetActive(false);
				}
				_playerNameText.text = value;
			}
		}

		string playerRank
		{
			set
			{
				Debug.Assert(_playerRankText != null);
				_playerRankText.text = value;
			}
		}

		MonsterThumbnail leaderThumbnail
		{
			get { return _leaderThumbnail; }
			set { _leaderThumbnail = value; }
		}

		//----------------------------------
		/// <summary>
		/// 初期化
		/// </summary>
		//----------------------------------
		public void Start()
		{ 
			DataInterface.playerInfo.Subscribe(
				playerInfo => 
				{
					playerName = playerInfo.playerName;
					_playerAttributeAnchor.gameObject.SetActive(true);
					// A new PlayerAttribute is created under the anchor on every emission.
					_playerAttribute = PlayerAttribute.create(_playerAttributeAnchor);
					_playerAttribute.setup(playerInfo.camp, playerInfo.crowns);
					playerRank = playerInfo.rank.ToString();
					
					// Unlinked accounts get no leader thumbnail.
					if(App.link.isLinked)
					{
						var leaderThumbnailData = MonsterThumbnail.Data.create(playerInfo.leaderInfo);
						leaderThumbnail = MonsterThumbnail.createAndSetup(_leaderThumbnailAnchor, leaderThumbnailData, false);
						leaderThumbnail.SetActive(true);
					}
				}).AddTo(gameObject);
		}
    }
}
