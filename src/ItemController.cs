/*
 * Runs a pickup item that sits, falls and can be pushed or crushed by blocks, driven by the public
 * update method rather than by Unity's frame message. Each update first removes the item if
 * IsCheckDeepFall reports a deep fall, then dispatches its state and applies ForciblyMove. A
 * crushed item is destroyed with an effect after 1.5 seconds and grants nothing, while GetItem
 * applies the reward chosen by casting ID to Type, spawns a pickup effect and destroys the item.
 * Every removal path takes the item out of StageManager.ItemControllerList before destroying the
 * GameObject.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// アイテムコントローラー
/// </summary>
public class ItemController : CharacterBaseController {
	/// <summary>変形SE</summary>
	[SerializeField]
	private AudioClip seCrush;

	/// <summary>アイテム取得SE</summary>
	[SerializeField]
	private AudioClip seItemGet;

	/// <summary>コイン取得SE</summary>
	[SerializeField]
	private AudioClip seCoin;

	/// <summary>スコアアップSE</summary>
	[SerializeField]
	private AudioClip seScoreUp;

	/// <summary>バリアSE</summary>
	[SerializeField]
	private AudioClip seBarrier;

	/// <summary>残機追加SE</summary>
	[SerializeField]
	private AudioClip seLifeUp;

	/// <summary>アイテム取得エフェクト</summary>
	[SerializeField]
	private GameObject itemGetEffect;
	
	/// <summary>裏面アイテム取得エフェクト</summary>
	[SerializeField]
	private GameObject secretItemGetEffect;
	
	/// <summary>アイテム破壊エフェクト</summary>
	[SerializeField]
	private GameObject destroyEffect;

	/// <summary>コインID</summary>
	private int coinID = -1;
	
	/// <summary>残機追加アイテムID</summary>
	private int lifeUpID = -1;

	/// <summary>
	/// アイテムの種類
	/// </summary>
	public enum Type {
		/// <summary>
		/// Values count from 0 in this order (Coin is 0, Secret is 10), and GetItem casts ID
		/// straight to this enum, so reordering changes which reward an ID gives.
		/// </summary>
		Coin,
		ScoreUp1,
		ScoreUp2,
		ScoreUp3,
		ScoreUp4,
		ScoreUp5,
		Bomb,
		Barrier,
		LifeUp,
		TimeStop,
		Secret,
	};

	/// <summary>
	/// コインIDを取得・設定
	/// </summary>
	public int CoinID {
		// Stays -1 until set; GetItem adds whatever value it holds to CollectCoinList.
		get { return coinID; }
		set { coinID = value; }
	}

	/// <summary>
	/// 残機追加アイテムIDを取得・設定
	/// </summary>
	public int LifeUpID {
		// Stays -1 until set; when a LifeUp item is taken, the value is recorded in the current
		// stage's CollectLifeUpList.
		get { return lifeUpID; }
		set { lifeUpID = value; }
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void Start() {
		// Base setup runs first, so the speeds and crush sound set after it override the base
		// values; collision bounds are refreshed once at the starting position.
		base.Start();
		this.WalkSpeed = 0.666666687F * 2.0f;
		this.FallSpeed = 0.5f;
		this.SeCrush_ = seCrush;
		this.BoundCollision.UpdateCollision();
	}

	/// <summary>
	/// 変化中処理
	/// </summary>
	public void update() {
		// 深い奈落落下判定
		if (IsCheckDeepFall()) {
			// Because the name is lowercase, Unity does not call this every frame; another object
			// must call it. The destroy effect is placed 10 units above the item.
			Vector2 effectPosition = new Vector2(this.transform.localPosition.x, this.transform.localPosition.y + 10f);
			SingletonMonoBehaviour<StageManager>.Instance.CreateEffect(destroyEffect, effectPosition);
			
			// 削除
			SingletonMonoBehaviour<StageManager>.Instance.ItemControllerList.Remove(this);
			// The item is taken out of the list before Destroy so the list never holds a destroyed
			// item, and the return skips StateUpdate.
			UnityEngine.Object.Destroy(gameObject);
			return;
		}

		StateUpdate();
	}

	/// <summary>
	/// 状態更新
	/// </summary>
	protected override void StateUpdate() {
		// 死亡中
		if (State == Status.Dead) {
			return;
		}

		// BlockLanding runs on every live frame before the state handler. There is no Walk case,
		// so an item in an unlisted state gets only ForciblyMove.
		BlockLanding();
		
		switch (State) {
			// 待機中
			case Status.Idle:
				Idle();
				break;

			// 落下中
			case Status.Fall:
				Fall();
				break;

			// 押され中
			case Status.Pushed:
				Pushed();
				break;

			// 着地・押され中
			case Status.LandingPushed:
				LandingPushed();
				break;

			// 変形中
			case Status.Crush:
				Crush();
				break;
		}

		ForciblyMove();
	}

	/// <summary>
	/// 待機中
	/// </summary>
	protected override void Idle() {
		// 落下判定
		if (IsCheckFall()) {
			// Priority is fall, then landing push, then push, then crush, and the first match wins
			// for this frame. Unlike the enemy's Idle, there is no idle timer here.
			SetState(Status.Fall);
			return;
		}

		// 着地・押され判定
		if (IsCheckLandingPush()) {
			SetState(Status.LandingPushed);
			return;
		}

		// ブロック押され判定
		if (IsCheckPush()) {
			SetState(Status.Pushed);
			return;
		}

		// ブロックを変形状態にしたか判定
		if (IsCheckCrush()) {
			SetState(Status.Crush);
			return;
		}
		
		IsCheckLandingForciblyBlock();
	}

	/// <summary>
	/// アニメーション再生
	/// </summary>
	protected override void PlayAnimation() {
		// The base is not called; only Idle and Crush start a clip, and other states keep whatever
		// clip is playing.
		switch (State) {
			case Status.Idle:
				Animator.Play("Loop");
				break;

			case Status.Crush:
				Animator.Play("Crush");
				break;
		}
	}

	/// <summary>
	/// 変形待ち処理
	/// </summary>
	protected override IEnumerator WaitForCrush() {
		// No crush sound is played here; after 1.5 seconds the item is removed without granting
		// its reward.
		yield return new WaitForSeconds(1.5F);

		waitForCrush = null;
		
		// 消滅エフェクト生成
		Vector2 position = new Vector2(this.transform.localPosition.x, this.transform.localPosition.y + 10f);
		SingletonMonoBehaviour<StageManager>.Instance.CreateEffect(destroyEffect, position);

		// 削除
		SingletonMonoBehaviour<StageManager>.Instance.ItemControllerList.Remove(this);
		UnityEngine.Object.Destroy(this.gameObject);
	}

	/// <summary>
	/// アイテムをゲットした時の処理
	/// </summary>
	public void GetItem() {
		// This sound plays for every item, and most types layer their own sound on top; Bomb and
		// TimeStop add none.
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(seItemGet);

		switch ((Type)this.ID) {
			// コイン
			case Type.Coin:
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(seCoin);
				// A coin adds 5 to CollectCoin and records its coinID.
				SingletonMonoBehaviour<StageManager>.Instance.CollectCoin += 5;
				SingletonMonoBehaviour<StageManager>.Instance.CollectCoinList.Add(this.coinID);
				break;

			// スコアアップ(2万点)
			case Type.ScoreUp1:
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(seScoreUp);
				// Scores rise by 10000 per tier, from 20000 for ScoreUp1 to 60000 for ScoreUp5,
				// all passing true as the second argument.
				SingletonMonoBehaviour<StageManager>.Instance.AddScore(20000, true);
				break;
			
			// スコアアップ(3万点)
			case Type.ScoreUp2:
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(seScoreUp);
				SingletonMonoBehaviour<StageManager>.Instance.AddScore(30000, true);
				break;

			// スコアアップ(4万点)
			case Type.ScoreUp3:
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(seScoreUp);
				SingletonMonoBehaviour<StageManager>.Instance.AddScore(40000, true);
				break;

			// スコアアップ(5万点)
			case Type.ScoreUp4:
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(seScoreUp);
				SingletonMonoBehaviour<StageManager>.Instance.AddScore(50000, true);
				break;

			// スコアアップ(6万点)
			case Type.ScoreUp5:
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(seScoreUp);
				SingletonMonoBehaviour<StageManager>.Instance.AddScore(60000, true);
				break;

			// ボム
			case Type.Bomb:
				// Every non-null enemy slot is set to Dead after its animation speed is restored
				// to 1.
				for (int i = 0; i < SingletonMonoBehaviour<EnemyManager>.Instance.EnemyControllers.Length; i++) {
					if (SingletonMonoBehaviour<EnemyManager>.Instance.EnemyControllers[i] == null) {
						continue;
					}
					
					// アニメーションスピードを戻す
					SingletonMonoBehaviour<EnemyManager>.Instance.EnemyControllers[i].Animator.speed = 1f;
					// 消滅開始
					SingletonMonoBehaviour<EnemyManager>.Instance.EnemyControllers[i].SetState(Status.Dead);
				}
				break;

			// バリア
			case Type.Barrier:
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(seBarrier);
				SingletonMonoBehaviour<PlayerManager>.Instance.PlayerController.EquipmentBarrier(false);
				break;

			// 残機追加
			case Type.LifeUp:
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(seLifeUp);
				// Indexed by CurrentStageID, so the LifeUp is recorded against the current stage
				// before the life is added.
				SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.StageDataList[SingletonMonoBehaviour<StageManager>.Instance.CurrentStageID].CollectLifeUpList.Add(this.lifeUpID);
				SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.AddLife(1, false);
				break;

			case Type.TimeStop:
				SingletonMonoBehaviour<StageObjectManager>.Instance.TimeStop(true);
				break;

			// 裏面アイテム
			case Type.Secret:
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(seScoreUp);

				// The secret item counts as 50 coins, ten times a regular coin, and sets the
				// secret-collected flag.
				SingletonMonoBehaviour<StageManager>.Instance.CollectCoin += 50;
				SingletonMonoBehaviour<StageManager>.Instance.IsCollectSecretItem = true;
				break;
		}

		// アイテム取得エフェクト生成
		Vector2 position = new Vector2(transform.localPosition.x, transform.localPosition.y);
		// An ID outside the enum matches no case above but still gets the generic sound, the
		// regular effect and removal.
		if (this.ID != (int)Type.Secret) {
			SingletonMonoBehaviour<StageManager>.Instance.CreateEffect(this.itemGetEffect, position);
		}
		else {
			SingletonMonoBehaviour<StageManager>.Instance.CreateEffect(this.secretItemGetEffect, position);
		}
		
		// リストから削除
		SingletonMonoBehaviour<StageManager>.Instance.ItemControllerList.Remove(this);

		UnityEngine.Object.Destroy(this.gameObject);
	}
}
