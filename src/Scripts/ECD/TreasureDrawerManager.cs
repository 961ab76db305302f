/*
 * Scene singleton holding two Locks, one for treasure searching and one for treasure getting.
 * isGetting reports whether the getting lock is held, which Rader reads to block map input and
 * skip redraws. The instance is set in Awake, so it is null before then.
 */
using UnityEngine;
using app.serverinterface;
using app.data;
using app.serverinterface.response;
using app.scene.maingame;
using app.scene.maingame.direction;
using app.scene.maingame.item;

using briteren.framework;
using briteren.framework.util;

public class TreasureDrawerManager : CoroutineBehaviour {

	static TreasureDrawerManager() {
	}
	private static TreasureDrawerManager _instance;
	public static TreasureDrawerManager instance {
		get {
			return _instance;
		}
	}

	void Awake() {
		_instance = this;
	}

//サーチ時の処理が掛かっているか
	/// トレジャーのサーチ処理中にかけるフラグ
	private Locks _treasureSearchingLocks = new Locks();
	public Locks treasureSearchingLocks {
		get {return _treasureSearchingLocks;}
	}

//ゲット時の処理が掛かっているか
	/// トレジャーの取得処理中にかけるフラグ
	private Locks _treasureGettingLocks = new Locks();
	public Locks treasureGettingLocks {
		get {return _treasureGettingLocks;}
	}



	public bool isGetting{
		get{ return treasureGettingLocks.isLocked;}
	}

}
