/*
 * Holds the player's saved progress and settings, plus the methods that change them; nearly every
 * mutator ends with DataManager.SaveData, so each change is written at once. The constructor
 * builds character, area, stage, story and sub-story dictionaries from the table lengths, opening
 * everything when ApplicationManager's isMasterData is set. Lives regenerate on a 600-second
 * timer: LifeUpdate counts down each frame, and SetLifeRecoveryTime catches up on wall-clock time
 * at game start or resume from stored date strings. Reading stories and clearing stages open
 * further content and report achievement IDs through AchievementManager. Many methods go through
 * the ApplicationManager's UserData instance rather than this, so they act on the application's
 * current data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// サーバー等に保存するユーザーデータ
/// </summary>
public class UserData
{
	/// <summary>
	/// バージョン
	/// </summary>
	public int			Version					= 1;
	
	/// <summary>
	/// ユーザーID
	/// </summary>
	public string		UserID					{ get; set; }

	/// <summary>
	/// キャラクターデータのリスト
	/// </summary>
	public Dictionary<string, CharacterData>	CharacterDataList { get; set; }

	/// <summary>
	/// エリアデータのリスト
	/// </summary>
	public Dictionary<string, AreaData>			AreaDataList { get; set; }

	/// <summary>
	/// ステージデータのリスト
	/// </summary>
	public Dictionary<string, StageData>		StageDataList { get; set; }

	/// <summary>
	/// ストーリーデータのリスト
	/// </summary>
	public Dictionary<string, StoryData>		StoryDataList { get; set; }

	/// <summary>
	/// 掛け合い・雑談データのリスト
	/// </summary>
	public Dictionary<string, SubStoryData>		SubStoryDataList { get; set; }

	/// <summary>
	/// 現在のキャラクターデータ
	/// </summary>
	public CharacterData	CurrentCharacter	{ get; set; }

	/// <summary>
	/// 最大ライフ
	/// </summary>
	public int				MaxLife				{ get; set; }

	/// <summary>
	/// プレイヤーのライフ
	/// </summary>
	public int				PlayerLife				{ get; set; }

	/// <summary>
	/// ライフを消費した時間
	/// </summary>
	public string			ConsumedLifeTime		{ get; set; }

	/// <summary>
	/// プレイヤーの回復までの時間
	/// </summary>
	public float			LifeRecoveryTime		{ get; set; }

	/// <summary>
	/// ゲーム内の通貨
	/// </summary>
	public int				Coin
	{
		get
		{
			// Coin is derived on every read and never stored, so changes go through FreeCoin and
			// PaidCoin.
			return FreeCoin + PaidCoin;
		}
	}

	/// <summary>
	/// 無料コイン
	/// </summary>
	public int				FreeCoin			{ get; set; }

	/// <summary>
	/// 有料コイン
	/// </summary>
	public int				PaidCoin			{ get; set; }

	/// <summary>
	/// 総獲得コイン
	/// </summary>
	public int				TotalCoin			{ get; set; }

	/// <summary>
	/// スキルを使用した回数(キャラクター別)
	/// </summary>
	public Dictionary<string, int>	SkillCount	{ get; set; }

	/// <summary>
	/// BGMのミュート設定
	/// </summary>
	public bool				IsMuteBGM			{ get; set; }

	/// <summary>
	/// SEのミュート設定
	/// </summary>
	public bool				IsMuteSE			{ get; set; }

	/// <summary>
	/// 実績のデータ
	/// </summary>
	public AchievementData	AchievementData		{ get; set; }

	/// <summary>
	/// プレイ時間のトータル
	/// </summary>
	public float			TotalPlayTime		{ get; set; }

	/// <summary>
	/// マップカメラの座標
	/// </summary>
	public Vector2			MapCameraPosition	{ get; set; }

	/// <summary>
	/// マップカメラのサイズ
	/// </summary>
	public float			MapCameraOrthographicSize	{ get; set; }

	/// <summary>
	/// 前回中断したときに改ざんされているか
	/// </summary>
	public bool				IsLastPlayTimeDefacing		{ get; set; }

	/// <summary>
	/// ゲームオーバーになった回数
	/// </summary>
	public int				GameOverCount		{ get; set; }

	/// <summary>
	/// クリアした回数
	/// </summary>
	public int				GameClearCount		{ get; set; }

	/// <summary>
	/// インタースティシャル広告を解放したかどうか
	/// </summary>
	public bool				IsReleasedInterstitial	{ get; set; }

	/// <summary>
	/// ショップで最大ライフUPを購入した回数
	/// </summary>
	public int				ShopTradeMaxLife		{ get; set; }

	/// <summary>
	/// マップボーナスを受け取ったかフラグ
	/// </summary>
	public bool[]			IsMapRewardReceivings	{ get; set; }

	/// <summary>
	/// 初めてマップボーナスを受け取ったかフラグ
	/// </summary>
	public bool				IsFirstMapRewardReceiving	{ get; set; }

	/// <summary>
	/// ランク５達成報酬の受け取り済みフラグ
	/// </summary>
	public bool				IsFirstClearRank5	{ get; set; }

	/// <summary>
	/// レビューを促すダイアログを表示したフラグ
	/// </summary>
	public bool				IsShowReview		{ get; set; }

	/// <summary>
	/// インゲーム中かどうかのフラグ
	/// </summary>
	public bool				IsPlayInGame		{ get; set; }

	/// <summary>
	/// インゲームを開始した時間
	/// </summary>
	public string			InGameStartTime		{ get; set; }

	/// <summary>
	/// 次の背景で出すインタースティシャルの間隔
	/// </summary>
	public int				NormalInterstitialCount { get; set; }
	/// <summary>
	/// キャラクターを作成
	/// </summary>
	private void InitCharacterData()
	{
		// Both dictionaries use the same CharacterID keys, so SkillUsage can index SkillCount for
		// any listed character; a repeated ID would make Dictionary.Add throw.
		CharacterDataList = new Dictionary<string, CharacterData>();
		SkillCount = new Dictionary<string, int>();
		
		for(int i = 0; i < CharacterTable.GetLength(); i++)
		{
			CharacterData	charaData = new CharacterData(i);

			// マスターデータ　キャラクター別に開放
			if(SingletonMonoBehaviour<ApplicationManager>.Instance.isMasterData)
			{
				charaData.IsUnLock		= true;
				charaData.IsPlayable	= true;
			}
			else
			{
				// Without isMasterData only index 0 starts unlocked and playable.
				charaData.IsUnLock		= (i == 0);		// メインキャラのみデフォルトで開放
				charaData.IsPlayable	= (i == 0);		// メインキャラのみデフォルトで開放
			}
			
			CharacterDataList.Add(charaData.CharacterID, charaData);
			SkillCount.Add(charaData.CharacterID, 0);
		}
	}

	/// <summary>
	/// エリア情報を作成
	/// </summary>
	private void InitAreaData()
	{
		AreaDataList = new Dictionary<string, AreaData>();

		for(int i = 0; i < AreaTable.GetLength(); i++)
		{
			AreaData	areaData = new AreaData(i);

			// マスターデータ　全エリア解放済みでスタート
			if(SingletonMonoBehaviour<ApplicationManager>.Instance.isMasterData)
			{
				areaData.IsRelased	= true;
				areaData.IsCleared	= true;
			}
			else
			{
				// IsCleared is left at its default here; areas are marked cleared later by
				// SaveReadStoryData.
				areaData.IsRelased	= (i == 0);	// 最初のエリアのみ一番はじめは解放済み
			}

			AreaDataList.Add(areaData.AreaID, areaData);
		}
	}

	/// <summary>
	/// ステージ情報を作成
	/// </summary>
	private void InitStageData()
	{
		StageDataList = new Dictionary<string, StageData>();

		// Outside isMasterData, stages keep the StageData defaults and are opened later by
		// SaveReadStoryData and SaveClearStageData.
		for(int i = 0; i < StageTable.GetLength(); i++)
		{
			StageData	stageData = new StageData(i);

			// マスターデータ　全ステージ解放済みでスタート
			if(SingletonMonoBehaviour<ApplicationManager>.Instance.isMasterData)
			{
				stageData.IsPlayable	= true;
			}

			StageDataList.Add(stageData.StageID, stageData);
		}
	}

	/// <summary>
	/// ストーリー情報を初期化
	/// </summary>
	private void InitStoryData()
	{
		StoryDataList = new Dictionary<string, StoryData>();

		for(int i = 0; i < StoryTable.GetLength(); i++)
		{
			StoryData	storyData = new StoryData(i);

			// マスターデータ　全ストーリー解放済みでスタート
			if(SingletonMonoBehaviour<ApplicationManager>.Instance.isMasterData)
			{
				storyData.IsRelased = true;
			}
			else
			{
				storyData.IsRelased = (i == 0);	// 最初のストーリーのみ一番はじめは解放済み
			}

			StoryDataList.Add(storyData.ScenarioID, storyData);
		}
	}
	
	/// <summary>
	/// 掛け合い・雑談情報を初期化
	/// </summary>
	private void InitSubStoryData()
	{
		SubStoryDataList = new Dictionary<string, SubStoryData>();
		
		// Sub-stories are released later in SaveClearStageData from per-character clear counts.
		for(int i = 0; i < SubStoryTable.GetLength(); i++)
		{
			SubStoryData	subStoryData = new SubStoryData(i);
			
			// マスターデータ　全ストーリー解放済みでスタート
			if(SingletonMonoBehaviour<ApplicationManager>.Instance.isMasterData)
			{
				subStoryData.IsRelased = true;
			}
			
			SubStoryDataList.Add(subStoryData.ScenarioID, subStoryData);
		}
	}

	public UserData()
	{
		// Each newly built UserData gets a fresh GUID as its UserID.
		UserID = Guid.NewGuid().ToString();

		InitCharacterData();
		InitAreaData();
		InitStageData();
		InitStoryData();
		InitSubStoryData();

		// Depends on InitCharacterData having added the "Character_01" key; otherwise the indexer
		// throws KeyNotFoundException.
		CurrentCharacter	= CharacterDataList["Character_01"];
		
		// ライフデータを保存
		MaxLife				= 5;
		PlayerLife			= 5;
		
		// コインデータを保存
		if(SingletonMonoBehaviour<ApplicationManager>.Instance.isMasterData)
		{
			// With isMasterData, Coin reads 4999999 + 5000000 = 9999999.
			FreeCoin		= 4999999;
			PaidCoin		= 5000000;
		}
		else
		{
			FreeCoin		= 0;
			PaidCoin		= 0;
		}

		// マップカメラの初期座標を保存
		MapCameraPosition	= new Vector2(-270.0f, 0);
		MapCameraOrthographicSize	= 960.0f;

		// マップボーナスを受け取ったかフラグ
		IsMapRewardReceivings	= new bool[5];
	}

	/// <summary>
	/// スキルを使用した回数をインクリメント
	/// </summary>
	public void SkillUsage()
	{
		// Uses the application's current UserData, not necessarily this instance, to pick the
		// character.
		CharacterData	currentCharacterData = SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.CurrentCharacter;
		SkillCount[currentCharacterData.CharacterID]++;

		// Achievements come in blocks of three per character: index 0 reports 49, 50 and 51; index
		// 1 reports 52 to 54.
		int startId = 49 + currentCharacterData.Index * 3;
		for(int i = 0; i < 3; i++)
		{
			AchievementManager.ReportVal(startId + i);
		}
	}

	/// <summary>
	/// 敵に攻撃をヒットさせた回数をインクリメント
	/// </summary>
	/// <param name="type">敵のタイプ</param>
	public void StrikeEnemy(CharacterBaseController.Type type)
	{
		// IDs 38 to 40 are reported for every hit; one more ID from 41 to 45 is added by enemy
		// type, and a type outside the switch reports only the first three.
		AchievementManager.ReportVal(38);
		AchievementManager.ReportVal(39);
		AchievementManager.ReportVal(40);

		switch(type)
		{
			case CharacterBaseController.Type.Walking:
				 AchievementManager.ReportVal(41);
				break;
			case CharacterBaseController.Type.Snap:
				 AchievementManager.ReportVal(42);
				break;
			case CharacterBaseController.Type.Floating:
				 AchievementManager.ReportVal(43);
				break;
			case CharacterBaseController.Type.Boring:
				 AchievementManager.ReportVal(44);
				break;
			case CharacterBaseController.Type.Destruction:
				 AchievementManager.ReportVal(45);
				break;
		}
	}

	/// <summary>
	/// ブロックを破壊した回数をインクリメント
	/// </summary>
	public void BreakBlock()
	{
		AchievementManager.ReportVal(46);
		AchievementManager.ReportVal(47);
		AchievementManager.ReportVal(48);
	}

	/// <summary>
	/// ライフ管理
	/// </summary>
	public void LifeUpdate()
	{
		if( SingletonMonoBehaviour<ApplicationManager>.Instance.IsTimeDefacing )
		{
			return;
		}

		// The countdown runs only while PlayerLife is below MaxLife; at full life the timer is
		// left as is.
		if(PlayerLife <= SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.MaxLife - 1)
		{
			LifeRecoveryTime -= Time.deltaTime;
			// A life is granted once the timer reaches 1 second or less, not 0.
			if(LifeRecoveryTime <= 1.0f)
			{
				AddLife();

				// 最大ライフで回復が終了していたら0に戻す
				if(PlayerLife == SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.MaxLife)
				{
					// Clearing the timer and ConsumedLifeTime at full life makes the catch-up
					// branch in SetLifeRecoveryTime skip this state.
					LifeRecoveryTime		= 0;
					ConsumedLifeTime		= null; 
				}
				// 最大ライフに到達していなければリセットしてカウントを繰り返す
				else
				{
					// Restarts the 600-second (60 × 10) countdown and stamps the current time,
					// from which SetLifeRecoveryTime later measures elapsed real time.
					LifeRecoveryTime		= 60 * 10f;
					ConsumedLifeTime		= System.DateTime.Now.ToString();
				}

				// データを保存
				DataManager.SaveData();
			}
		}
	}

	/// <summary>
	/// ライフ回復時間をセットする
	/// </summary>
	public void SetLifeRecoveryTime(bool isResume = false)
	{
		if( SingletonMonoBehaviour<ApplicationManager>.Instance.IsTimeDefacing )
		{
			return;
		}

		// The reference time is read before the game-start block, so a ConsumedLifeTime set there
		// is not used in this call.
		string	lifeTime = (isResume ? SingletonMonoBehaviour<ApplicationManager>.Instance.PauseStartTime : ConsumedLifeTime);

		// ゲーム開始時
		if(!isResume && IsPlayInGame)
		{
			// ライフが満タンの場合は、開始から回復時間をセットする
			if(PlayerLife == MaxLife)
			{
				DateTime	endTime		= DateTime.Now;
				DateTime	startTime	= DateTime.Parse(InGameStartTime);
				TimeSpan	timeSpan	= endTime - startTime;

				// Example: started 150 s ago at full life gives 600 − 150 = 450 seconds left;
				// anything at or past 600 s is floored to 0.
				LifeRecoveryTime		= 60 * 10f - (float)timeSpan.TotalSeconds;
				if(LifeRecoveryTime <= 0.0f)
				{
					LifeRecoveryTime	= 0.0f;
				}
				ConsumedLifeTime		= InGameStartTime;
			}

			// 開始直前にプレイヤーのライフを１つ消費しておく
			PlayerLife--;
			// Clearing the flag makes the start-of-game life deduction happen only once for each
			// StartInGame.
			IsPlayInGame = false;
		}

		// 回復時間が既にセットされていて、ライフを消費した時間がnullじゃないければ
		if(LifeRecoveryTime > 0 && !string.IsNullOrEmpty(lifeTime))
		{
			TimeSpan	timeSpan			= DateTime.Now - DateTime.Parse(lifeTime);
			// Whole 600-second periods elapsed; for example 1300 s gives 2.
			int			recoveryCount		= (int)timeSpan.TotalSeconds / (60 * 10);
			// 中断から復帰したとき
			if(isResume && (int)timeSpan.TotalSeconds >= (int)LifeRecoveryTime)
			{
				// On resume, the first life comes after the remaining timer and each further one
				// after another 600 s: timer 200 with 1000 s elapsed gives 800 / 600 + 1 = 2.
				recoveryCount	= 1;
				int elapsedTime = (int)timeSpan.TotalSeconds - (int)LifeRecoveryTime;
				if(elapsedTime >= 600)
				{
					recoveryCount	= (elapsedTime / 600) + 1;
				}
			}
			// Seconds past the counted periods; for example 1300 s with 2 recoveries leaves 100.
			int			leftoverSeconds		= (int)timeSpan.TotalSeconds - ((60 * 10) * recoveryCount);

			if(recoveryCount > 0)
			{
				// AddLife also zeroes the timer if the cap is reached and saves.
				AddLife(recoveryCount, isResume);
			}
			
			// 最大ライフを超えていたら
			if(PlayerLife >= SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.MaxLife)
			{
				// Clamps to MaxLife and clears whichever timestamp served as the reference, so the
				// next call skips the catch-up.
				PlayerLife = SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.MaxLife;
				if(isResume)
				{
					SingletonMonoBehaviour<ApplicationManager>.Instance.PauseStartTime = null;
				}
				else
				{
					ConsumedLifeTime		= null;
				}
				LifeRecoveryTime	= 0.0f;
			}
			else
			{
				// Otherwise the leftover is taken off the remaining timer (floored at 0) and the
				// stamp moves to now, so the next call measures only new time.
				LifeRecoveryTime -= leftoverSeconds;
				if(LifeRecoveryTime <= 0.0f)
				{
					LifeRecoveryTime	= 0.0f;
				}
				ConsumedLifeTime		= System.DateTime.Now.ToString();
			}
		}
		
		// データを保存
		DataManager.SaveData();
	}
	
	/// <summary>
	/// ライフを足す
	/// </summary>
	/// <param name="add">足す量</param>
	public void AddLife(int add = 1, bool isResume = false)
	{
		// No clamp here: PlayerLife can exceed MaxLife, for example through BuyLife; only the
		// timer is zeroed at or above the cap.
		PlayerLife += add;

		if(PlayerLife >= SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.MaxLife)
		{
			LifeRecoveryTime = 0;
		}

		// データを保存
		DataManager.SaveData();
	}
	
	/// <summary>
	/// ライフを引く
	/// </summary>
	public void SubtractLife()
	{
		// Decrements without a lower bound. The 600-second timer starts only if none is running
		// and life is below the cap, so an active countdown keeps its progress.
		PlayerLife--;
		
		if( !SingletonMonoBehaviour<ApplicationManager>.Instance.IsTimeDefacing )
		{
			// 最後に消費ライフの時間をセットする
			if(LifeRecoveryTime <= 0 && PlayerLife < SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.MaxLife)
			{
				LifeRecoveryTime = 60 * 10f;
			}
			ConsumedLifeTime = System.DateTime.Now.ToString();
		}
		else
		{
			// While IsTimeDefacing is set, no timestamp is written; the flag is recorded instead.
			IsLastPlayTimeDefacing = true;
		}
		
		AchievementManager.ReportVal(58);
		
		// データを保存
		DataManager.SaveData();
	}
	
	/// <summary>
	/// コインを足す
	/// </summary>
	/// <param name="add">足す量</param>
	/// <param name="isPaid">有料コインとして足すかどうか</param>
	public void AddCoin(int add, bool isPaid = false)
	{
		if(isPaid)
		{
			PaidCoin	+= add;
		}
		else
		{
			FreeCoin	+= add;
		}

		// TotalCoin grows with both free and paid additions and is never reduced by spending.
		TotalCoin		+= add;
		
		// Thresholds are checked on every call, so once reached they are reported again each time;
		// TotalCoin 12000 reports 36 and 35.
		if(TotalCoin >= 100000)
		{
			AchievementManager.ReportProgress(37);
		}
		
		if(TotalCoin >= 10000)
		{
			AchievementManager.ReportProgress(36);
		}
		
		if(TotalCoin >= 1000)
		{
			AchievementManager.ReportProgress(35);
		}

		DataManager.SaveData();
	}
	
	/// <summary>
	/// コインを引く
	/// </summary>
	/// <param name="sub">引く量</param>
	public void SubtractCoin(int sub)
	{
		int	shortfall = 0;

		// Free coins are spent first, then paid: Free 30, Paid 100, cost 50 gives Free −20,
		// shortfall 20, Free 0, Paid 80. Callers must check Coin first, or PaidCoin goes below
		// zero.
		FreeCoin -= sub;
		if (FreeCoin < 0)
		{
			shortfall = FreeCoin * -1;
			FreeCoin = 0;
			PaidCoin -= shortfall;
		}

		DataManager.SaveData();
	}

	/// <summary>
	/// ライフを購入する
	/// </summary>
	/// <param name="data">アイテムデータ</param>
	public void BuyLife(ItemData data)
	{
		// The price is charged first; the "MaxLifeUp" item raises the cap through AddMaxLife,
		// which also grants one life, while other items add data.Life lives.
		SubtractCoin(data.Price);
		if(data.ItemID != "MaxLifeUp")
		{
			AddLife(data.Life);
		}
		else
		{
			ShopTradeMaxLife++;
			AddMaxLife();
		}
	}
	
	/// <summary>
	/// BGMのミュート設定を保存するする
	/// </summary>
	/// <param name="enable">BGMを無効にするかどうか</param>
	public void MuteBGM(bool enable)
	{
		IsMuteBGM = enable;

		DataManager.SaveData();
	}
	
	/// <summary>
	/// SEのミュート設定を保存するする
	/// </summary>
	/// <param name="enable">SEを無効にするかどうか</param>
	public void MuteSE(bool enable)
	{
		IsMuteSE = enable;

		DataManager.SaveData();
	}

	/// <summary>
	/// ストーリー閲覧データを保存する
	/// </summary>
	public void SaveReadStoryData()
	{
		int				index			= SingletonMonoBehaviour<ApplicationManager>.Instance.CurrentMainStoryData.Index;
		string			scenarioID		= SingletonMonoBehaviour<ApplicationManager>.Instance.CurrentMainStoryData.ScenarioID;	
		int				currentAreaID	= 1;
		int				currentStageID	= 1;

		// 閲覧データを書き換え
		if(!SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.StoryDataList[scenarioID].IsRead)
		{
			SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.StoryDataList[scenarioID].IsRead = true;

			// オープニングのストーリーのみ特別処理
			if(index == 0)
			{
				currentAreaID		= 1;
				currentStageID		= 1;
				SingletonMonoBehaviour<TransitionManager>.Instance.IsNewStageReleased	= true;

				// Index 0 opens the first stage, "Stage_1_01".
				string	releaseStageID							= "Stage_" + currentAreaID + "_" + string.Format("{0:00}", currentStageID);
				SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.StageDataList[releaseStageID].IsPlayable	= true;
			}
			else
			{
				// シナリオのIDが奇数のときはステージクリア遷移の前
				if(index % 2 != 0)
				{
					currentAreaID		= SingletonMonoBehaviour<StageManager>.Instance.AreaID;
					currentStageID		= 11;
					SingletonMonoBehaviour<TransitionManager>.Instance.IsNewStageReleased	= true;
					
					// Odd index opens stage 11 of the current area; AreaID 2 gives "Stage_2_11".
					string	releaseStageID							= "Stage_" + currentAreaID + "_" + string.Format("{0:00}", currentStageID);
					SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.StageDataList[releaseStageID].IsPlayable	= true;
				}
				else	// シナリオのIDが偶数のときはエリアクリアの後
				{
					string		currentAreaIDStr	= string.Format("{0:00}", SingletonMonoBehaviour<StageManager>.Instance.AreaID);
					AreaData	currentAreaData		= SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.AreaDataList["Area_" + currentAreaIDStr];
					// Even nonzero index marks the current area cleared; the next area opens only
					// while AreaID is below the area count.
					currentAreaData.IsCleared		= true;	// エリアをクリアにする

					// まだ次のエリアはあったら解放する
					if(SingletonMonoBehaviour<StageManager>.Instance.AreaID < AreaTable.GetLength())
					{
						currentAreaID	= SingletonMonoBehaviour<StageManager>.Instance.AreaID + 1;
						currentStageID	= 1;

						// エリアを解放
						SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.AreaDataList["Area_" + string.Format("{0:00}", SingletonMonoBehaviour<StageManager>.Instance.AreaID + 1)].IsRelased	= true;
						// ステージを解放する
						SingletonMonoBehaviour<TransitionManager>.Instance.IsNewAreaReleased	= true;
						// ReleaseAreaID holds the area just cleared, not the one being opened.
						SingletonMonoBehaviour<TransitionManager>.Instance.ReleaseAreaID	= SingletonMonoBehaviour<StageManager>.Instance.AreaID;
						
						string	releaseStageID							= "Stage_" + currentAreaID + "_" + string.Format("{0:00}", currentStageID);
						// The next area's first stage opens; AreaID 2 releases "Area_03" and
						// "Stage_3_01".
						SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.StageDataList[releaseStageID].IsPlayable	= true;

						// キャラを開放する
						string	releaseCharaID		= string.Empty;

						// エリア２に行ったらカオリ
						if(SingletonMonoBehaviour<StageManager>.Instance.AreaID == 1)
						{
							releaseCharaID	= new CharacterData(1).CharacterID;
						}
						// エリア４に行ったらトビオ
						else if(SingletonMonoBehaviour<StageManager>.Instance.AreaID == 3)
						{
							releaseCharaID	= new CharacterData(2).CharacterID;
						}

						// Only AreaID 1 and 3 name a character. The unlock sets IsUnLock, not
						// IsPlayable, and is skipped if that character is already playable.
						if(!string.IsNullOrEmpty(releaseCharaID) && !SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.CharacterDataList[releaseCharaID].IsPlayable)
						{
							CharacterDataList[releaseCharaID].IsUnLock	= true;
							SingletonMonoBehaviour<TransitionManager>.Instance.IsUnlockCharacter		= true;
						}

					}
				}
			}

			// データを保存
			DataManager.SaveData();
		}
	}

	/// <summary>
	/// ストーリ終了データを保存する
	/// </summary>
	public void SaveReadEndStoryData()
	{
		// Reports achievement ID AreaID − 1; area 1 reports 0.
		AchievementManager.ReportVal(SingletonMonoBehaviour<StageManager>.Instance.AreaID - 1);
	}

	/// <summary>
	/// ステージのプレイデータを保存する
	/// </summary>
	public void SavePlayStageData()
	{
		try
		{
		// An unknown CurrentStageID is swallowed by the catch, and nothing is saved.
		StageData	stageData = SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.StageDataList[SingletonMonoBehaviour<StageManager>.Instance.CurrentStageID];

		stageData.IsPlayed = true;

		// データを保存
		DataManager.SaveData();
		}
		catch(KeyNotFoundException)
		{
		}
	}

	/// <summary>
	/// ゲームクリアデータを保存する
	/// </summary>
	public void SaveClearStageData()
	{
		// Area keys are zero-padded to two digits, for example "Area_01".
		string			currentAreaIDStr	= string.Format("{0:00}", SingletonMonoBehaviour<StageManager>.Instance.AreaID);
		AreaData		areaData			= SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.AreaDataList["Area_" + currentAreaIDStr];
		StageData		stageData			= SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.StageDataList[SingletonMonoBehaviour<StageManager>.Instance.CurrentStageID];
		CharacterData	characterData		= SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.CurrentCharacter;

		// クリアしたランクをチェックし、クリアしたランクをセットしなおす
		int				currentClearRank	= SingletonMonoBehaviour<StageManager>.Instance.CalculationClearRank();
		
		// 今回プレイした記録が、保存してある記録より良かったら書き換える
		if(currentClearRank > stageData.ClearRank)
		{
			// The stored rank only ever rises.
			stageData.ClearRank	= currentClearRank;
		}
		
		// ランク５クリアを初めてした場合には、ライフを1つ獲得する
		if(!stageData.IsGetClearRank5 && currentClearRank == 5)
		{
			// The rank-5 bonus life is granted once per stage, guarded by IsGetClearRank5.
			stageData.IsGetClearRank5	= true;
			AddLife();
			SingletonMonoBehaviour<TransitionManager>.Instance.IsClearRank5 = true;
		}
		
		SingletonMonoBehaviour<ApplicationManager>.Instance.Retention("clear_stage_" + SingletonMonoBehaviour<StageManager>.Instance.AreaID + "_" + SingletonMonoBehaviour<StageManager>.Instance.StageID);

		// はじめてステージクリアした場合には、保存してある記録を書き換える
		if(!stageData.IsClear)
		{
			stageData.IsClear = true;
			areaData.StageClearCount++;

			string				nextStoryID = null;
			
			// ステージ１０をクリア時　エリア１をクリアした場合
			if(stageData.Index == 10)
			{
				// Stage index 10 opens scenario 2 + (AreaID − 1) × 2, so area 1 gives
				// "Scenario_002" and area 3 gives "Scenario_006".
				nextStoryID	= "Scenario_" + string.Format("{0:000}", 2 + ((SingletonMonoBehaviour<StageManager>.Instance.AreaID - 1) * 2));

				// The review prompt is flagged only for area index 0 or 2, and only if
				// IsShowReview is still false.
				if(areaData.Index == 0 || areaData.Index == 2)
				{
					if(!SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.IsShowReview)
					{
						SingletonMonoBehaviour<TransitionManager>.Instance.IsShowReview	= true;
					}
				}
			}
			// ステージ２０をクリア時　エリア１をクリアした場合
			else if(stageData.Index == 20)
			{
				// ストーリーを解放する
				nextStoryID	= "Scenario_" + string.Format("{0:000}", 3 + ((SingletonMonoBehaviour<StageManager>.Instance.AreaID - 1) * 2));
				// Stage index 20 opens scenario 3 + (AreaID − 1) × 2 and raises the life cap.
				AddMaxLife();	// 最大ライフ+1
				SingletonMonoBehaviour<TransitionManager>.Instance.IsMaxLifeUp	= true;
			}

			// ファーストタイムエクスペリエンスは初めてクリアしたときのみ
			SingletonMonoBehaviour<ApplicationManager>.Instance.FirstTimeExperience("first_clear_stage_" + SingletonMonoBehaviour<StageManager>.Instance.AreaID + "_" + SingletonMonoBehaviour<StageManager>.Instance.StageID);

			// 次のストーリーを解放する
			if(!string.IsNullOrEmpty(nextStoryID))
			{
				SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.StoryDataList[nextStoryID].IsRelased = true;
				SingletonMonoBehaviour<TransitionManager>.Instance.IsNewStageReleased	= true;
			}
			else
			{
				// 次のステージを解放する
				string				releaseStageID	= "Stage_" + SingletonMonoBehaviour<StageManager>.Instance.AreaID + "_" + string.Format("{0:00}", SingletonMonoBehaviour<StageManager>.Instance.StageID + 1);
				// With no story opened, the next stage by StageID + 1 opens, for example StageID 4
				// in area 2 gives "Stage_2_05"; a missing ID throws KeyNotFoundException.
				StageData			releaseStageData= SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.StageDataList[releaseStageID];
				releaseStageData.IsPlayable			= true;
				SingletonMonoBehaviour<TransitionManager>.Instance.IsNewStageReleased	= true;
			}
				
			AchievementManager.ReportVal(SingletonMonoBehaviour<StageManager>.Instance.AreaID - 1);
		}

		// 初めてクリアしたキャラクターの場合には、リストにキャラクターIDを追加
		bool	isFirstClearCharacter = true;
		// Checks whether the current character has cleared this stage before; each character
		// counts once per stage.
		for(int i = 0; i < stageData.ClearCharacterList.Count; i++)
		{
			if(stageData.ClearCharacterList[i] == characterData.CharacterID)
			{
				isFirstClearCharacter = false;
				break;
			}
		}

		if(isFirstClearCharacter)
		{
			stageData.ClearCharacterList.Add(characterData.CharacterID);
			characterData.ClearStageCount++;
			
			// キャラクターごとのストーリー解放条件をセット	
			int[]	releaseStoryConditions = new int[]
			{
				15,
				25,
				35,
				55,
				65,
				75
			};
			
			// Each reached threshold releases SubScenario_{character index + 1}_{i + 1}; character
			// index 0 with 30 clears releases "SubScenario_01_001" and "_002". The IsRelased check
			// makes repeat calls change nothing.
			for(int i = 0; i < 6; i++)
			{
				if(characterData.ClearStageCount >= releaseStoryConditions[i])
				{
					string	releaseSubStoryID = "SubScenario_" + string.Format("{0:00}", characterData.Index + 1) + "_" + string.Format("{0:000}", i + 1);
					if(!SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.SubStoryDataList[releaseSubStoryID].IsRelased)
					{
						SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.SubStoryDataList[releaseSubStoryID].IsRelased	= true;
						SingletonMonoBehaviour<TransitionManager>.Instance.IsReleaseCharaStory = true;
					}
				}
			}

			// Blocks of ten IDs per character: index 0 reports 5 to 14, index 1 reports 15 to 24.
			int		startId	= 5 + (characterData.Index * 10);
			for(int i = 0; i < 10; i++)
			{
				AchievementManager.ReportVal(startId + i);
			}
		}
		
		// 集めたコインを追加
		for(int i = 0; i < SingletonMonoBehaviour<StageManager>.Instance.CollectCoinList.Count; i++)
		{
			// Collected coins are appended on every clear; repeats across replays are not filtered
			// here.
			stageData.CollectCoinList.Add(SingletonMonoBehaviour<StageManager>.Instance.CollectCoinList[i]);
		}

		// 全ステージ制覇で最大ライフ上昇処理
		bool	isAllClearCharacter		= true;
		// Stages 01 to 20 of the current area must each list at least as many clearing characters
		// as CharacterDataList holds; areaData.IsMaxLifeUp limits the reward to once per area.
		for(int i = 0; i < 20; i++)
		{
			string	stageID	= "Stage_" + SingletonMonoBehaviour<StageManager>.Instance.AreaID + "_" + string.Format("{0:00}", (i + 1));
			StageData	areaStageData	= StageDataList[stageID];

			if(areaStageData.ClearCharacterList.Count < CharacterDataList.Count)
			{
				isAllClearCharacter = false;
				break;
			}
		}

		if(isAllClearCharacter && !areaData.IsMaxLifeUp)
		{
			AddMaxLife();	// 最大ライフ+1
			SingletonMonoBehaviour<TransitionManager>.Instance.IsMaxLifeUp	= true;
			areaData.IsMaxLifeUp = true;
		}

		// 隠しアイテムゲットフラグが建っていたら、データを書き換える
		if(SingletonMonoBehaviour<StageManager>.Instance.IsCollectSecretItem)
		{
			stageData.IsCollectSecretItem = true;
		}

		// Clearing the flag keeps the next SetLifeRecoveryTime call from being treated as a game
		// start.
		IsPlayInGame = false;

		// データを保存
		DataManager.SaveData();

		// 実績データの書き換え
		UpdateAchievement();
	}

	/// <summary>
	/// スコアを送る
	/// </summary>
	public void SendScore()
	{
		string			currentAreaIDStr	= string.Format("{0:00}", SingletonMonoBehaviour<StageManager>.Instance.AreaID);
		AreaData		areaData			= SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.AreaDataList["Area_" + currentAreaIDStr];
		StageData		stageData			= SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.StageDataList[SingletonMonoBehaviour<StageManager>.Instance.CurrentStageID];

		// リーダーボードにスコアを送る
		LeaderboardManager.SendStageScore(stageData);
		// Stage and area scores are both sent before saving.
		LeaderboardManager.SendAreaScore(areaData);
		DataManager.SaveData();
	}

	/// <summary>
	/// キャラ掛け合いチェック
	/// </summary>
	public bool IsCheckCharacterClearedStage()
	{
		bool		isReleased	= false;
		
		// The lookup throws KeyNotFoundException for an unknown CurrentStageID, before the clear
		// is counted.
		StageData	clearedStageData		= SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.StageDataList[SingletonMonoBehaviour<StageManager>.Instance.CurrentStageID];
		// The result is whether the shared game-over/clear counter reached its release point.
		isReleased = AddInterstitialCount(true);
		return isReleased;
	}

	/// <summary>
	/// ステージのユーザーデータを返す
	/// </summary>
	/// <param name="areaID">エリアID</param>
	/// <param name="stageID">ステージID</param>
	public StageData GetUserStageData(int areaID, int stageID)
	{
		try
		{
			string id				= "Stage_" + areaID + "_" + string.Format("{0:00}", stageID);
			StageData stageData		= SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.StageDataList[id];
			return stageData;
		}
		catch ( KeyNotFoundException )
		{
			// Unknown area and stage pairs fall back to "Stage_5_20".
			string id				= "Stage_" + 5 + "_" + string.Format("{0:00}", 20);

			StageData stageData		= SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.StageDataList[id];

			return stageData;
		}
	}

	/// <summary>
	/// 実績データを更新する
	/// </summary>
	public void UpdateAchievement()
	{
	}

	/// <summary>
	/// インタースティシャル広告の表示カウントを足す
	/// </summary>
	/// <param name="isGameClear">ゲームクリアかどうか　デフォルトだとゲームオーバーになる　クリアの場合はtrue</param>
	public bool AddInterstitialCount(bool isGameClear = false)
	{
		bool	isRelease = false;

		if(isGameClear)
		{
			GameClearCount++;
		}
		else
		{
			GameOverCount++;
		}

		// 4回目には解放する
		if(GameOverCount + GameClearCount >= 4)
		{
			GameOverCount		= 0;
			GameClearCount		= 0;
			isRelease				= true;
		}

		DataManager.SaveData();


		return isRelease;
	}
	
	/// <summary>
	/// 背景ごとに出るインタースティシャル広告のカウントを足す
	/// </summary>
	public bool AddNormalInterstitialCount()
	{
		bool	isRelease = false;

		NormalInterstitialCount++;

		// 3回目には解放する
		if(NormalInterstitialCount >= 3)
		{
			NormalInterstitialCount		= 0;
			isRelease				= true;
		}

		DataManager.SaveData();

		return isRelease;
	}

	/// <summary>
	/// ゲームオーバーになった場合の処理
	/// </summary>
	public void AddGameOverCount()
	{
		StageData		stageData			= SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.StageDataList[SingletonMonoBehaviour<StageManager>.Instance.CurrentStageID];

		// The per-stage count is separate from GameOverCount, which only AddInterstitialCount
		// changes.
		stageData.GameOverCount++;

		DataManager.SaveData();
	}
	
	/// <summary>
	/// 最大ライフを足す
	/// </summary>
	public void AddMaxLife()
	{
		MaxLife++;
		// Raising the cap before AddLife keeps a player at full life at full.
		AddLife();

		DataManager.SaveData();
	}

	/// <summary>
	/// インゲーム開始時に呼ぶ
	/// </summary>
	public void StartInGame()
	{
		// The start time is read later by SetLifeRecoveryTime(false), which takes the entry life.
		IsPlayInGame = true;
		InGameStartTime	= System.DateTime.Now.ToString();

		DataManager.SaveData();
	}

	/// <summary>
	/// インゲーム終了時に呼ぶ
	/// </summary>
	public void EndInGame()
	{
		// Clearing both means a later SetLifeRecoveryTime(false) takes no life for this session.
		IsPlayInGame		= false;
		InGameStartTime 	= null;

		DataManager.SaveData();
	}
}
