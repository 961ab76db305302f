/*
 * Static helpers that create a flow or request and start it right away, returning the running
 * object so callers can wait on it, as Startup does with WaitComplete. The helpers that take a
 * parent pass their GameObject through to the flow's create.
 */
using UnityEngine;
using briteren.framework.request;
using briteren.framework;
using app.data;


namespace app.request
{
	//! リクエストのファクトリ．アプリケーションの都合に合わせたリクエストを作る
	public class RequestFactory
	{
		//シーンフェードイン
		public static RequestBehavior シーンフェードイン()
		{
			return Managers.sceneManager.requestSceneFadeIn (0.5f);
		}

		//プレイヤーデータの取得フロー
		public static briteren.framework.flow.Flow プレイヤーデータの取得フロー()
		{
			// Unlike the consent, welcome, manners and tutorial flows, GetPlayerData and Startup
			// are created without a parent.
			return app.flow.GetPlayerData.create ()
				.start();
		}

		//スタートアップフロー
		public static briteren.framework.flow.Flow スタートアップフロー()
		{
			return app.flow.Startup.create ()
				.start();
		}


		//位置情報についての同意フロー
		public static briteren.framework.flow.Flow 位置情報についての同意フロー(GameObject parent)
		{
			return app.flow.LocationInfoConsensus.create (parent).start();
		}

		//ようこそダイアログ
		public static briteren.framework.flow.Flow ようこそフロー(GameObject parent)
		{
			return app.flow.Wellcome.create (parent).start();
		}

		//歩きスマホに注意フロー
		public static briteren.framework.flow.Flow 歩きスマホに注意フロー(GameObject parent)
		{
			return app.flow.MannersEnlightenment.create (parent).start();
		}

		//トレジャーを探そうフロー
		public static briteren.framework.flow.Flow トレジャーを探そうフロー(GameObject parent)
		{
			return app.flow.Tutorial.create (parent).start();
		}
	}
}
