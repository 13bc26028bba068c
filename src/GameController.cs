/*
 * Runs one play session of the runner. Awake registers the singleton, binds the player components
 * and sets the swipe threshold from screen DPI. The Start coroutine then sets up missions or
 * endless speed, shows the game window, plays the intro waits and finally sets hasStart. While
 * hasStart is true, Update checks mission completion, turns the first touch into a message for the
 * player controller and raises speed every 30 seconds. Finishing all missions calls
 * GameOver(true), and an outside call can end the round with GameOver(false); after that
 * hasStopGame stops player updates unless inResultWin is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake to the controller of the loaded scene; GameWin and other scripts reach the
	/// current session through it.
	/// </summary>
	public static GameController instance = null;
	public Transform player;

	/// <summary>
	/// InitMission replaces this with exactly three missions built from the level's CSV row; in
	/// endless mode it keeps whatever was serialized.
	/// </summary>
	public GameMission[] gameMissions;

	[System.NonSerialized]
	public PlayerController playerController;
	[System.NonSerialized]
	public PlayerState playerState;

	public bool hasStart;

	private bool isFirstPlayCurrentLv;

	/// <summary>
	/// True when either patch index differs from the -1 sentinel; InitDailyData fills only the
	/// daily one, and only while the mission one is still -1.
	/// </summary>
	internal bool needPatch
	{
		get
		{
			return patchNeedForMission != -1 || patchNeedForDailyMission != -1;
		}
	}

	internal int patchNeedForMission = -1;
	internal int patchNeedForDailyMission = -1;

	/// <summary>
	/// Largest numInt among CollectThings missions, skipping null slots; 0 when there are none. For
	/// example, targets of 30 and 50 give 50.
	/// </summary>
	internal int MissionNeedNum
	{
		get
		{
			int maxNum = 0;
			for (int i = 0; i < gameMissions.Length; i++)
			{
				if (gameMissions[i] != null && gameMissions[i].currentMission == GameMissionID.CollectThings
					&& gameMissions[i].numInt > maxNum)
				{
					maxNum = gameMissions[i].numInt;
				}
			}
			return maxNum;
		}
	}


	private float gameStartTime;

	/// <summary>
	/// Star count last pushed to the UI by CheckGameMission; it starts at 0, so nothing is shown
	/// until the first mission finishes.
	/// </summary>
	private int lastFinishedMission;
	private CameraData camera;

	internal bool hasFinishedMission;
	internal bool hasStopGame;
	public static bool hasUseAd;

	internal bool isShootMission;

	internal bool inResultWin;

	/// <summary>
	/// Shrinks as speed rises: gameSpeed 8 gives 0.2 and gameSpeed 16 gives 0.1.
	/// </summary>
	public float CoinTime
	{
		get
		{
			return 1.6f / playerController.gameSpeed;
		}
	}

	/// <summary>
	/// Time.time at which UpdateGameSpeed next adds 1 to speed; it is re-armed every
	/// updateSpeedInterval seconds.
	/// </summary>
	private float nextUpdateTime;
	private float updateSpeedInterval = 30;

	//Input
	public MsgType inputMsg = MsgType.Null;
	/// <summary>
	/// Both values are overwritten in Awake; these initial values are only defaults.
	/// </summary>
	private float dpi = 160.0f;
	private float MoveThreshod = 0.125f;

	//Input
	private Gesture gesture = null;
	/// <summary>
	/// Keyboard-driven tilt kept between -1 and 1 by simulateTilt.
	/// </summary>
	private float SimulatedTiltAmount = 0.0f;
	private float SimulatedTiltRecovery = 3.0f;	// Units per second it returns to horizontal when no keys are pressed
	private float SimulatedTiltSpeed = 3.0f;	// Units per second that it accellerates when keys are pressed
	public float controlSensitivity = 30.0f;
	public bool isGameWin;

	void Awake()
	{
		// Binding the player here lets Start and Update use playerController without further
		// checks.
		instance = this;
		hasStart = false;
		GlobalData.currentGameMode = GameMode.Running;

		InitPlayer();

		DeviceUtil.Init();

		gameStartTime = Time.time;

		// Screen.dpi is 0 when Unity cannot tell the density, so any value under 10 falls back to
		// 160. The threshold is then 20 pixels scaled by dpi/160, so a 320 dpi screen needs 40
		// pixels of travel.
		dpi = Screen.dpi;
		if (dpi < 10)
		{
			dpi = 160.0f;
		}
		MoveThreshod = dpi * 20.0f / 160.0f;

		hasUseAd = false;
	}
	
	/// <summary>
	/// Only while the round has not stopped and the game window is visible does an application
	/// pause open the game window's pause state.
	/// </summary>
	public void OnApplicationPause()
	{
		if (!hasStopGame)
		{
			if (UIManager.instance && UIManager.instance.gameWin.isShowing)
			{
				UIManager.instance.gameWin.Pause(null);
			}
		}
	}

	public static bool first3Star;

	/// <summary>
	/// Uses the inspector-assigned player if there is one, otherwise the object tagged Player.
	/// </summary>
	void InitPlayer()
	{
		if (player == null)
		{
			player = GameObject.FindGameObjectWithTag("Player").transform;
		}

		playerController = player.GetComponent<PlayerController>();
		playerState = player.GetComponent<PlayerState>();
	}

	/// <summary>
	/// Endless mode starts at speed 9 with no missions. Running and FLy build missions from the
	/// selected level, which also sets the speed. Other modes change neither.
	/// </summary>
	void InitGameData()
	{
		switch (GlobalData.startGameMode)
		{
			case GameMode.EndlessMode:
				playerController.gameSpeed = 9;
				nextUpdateTime = Time.time + updateSpeedInterval;
                FlurryManager.PlayEndlessMode();
				break;
			case GameMode.Running:
				InitMission();
				break;
			case GameMode.FLy:
				InitMission();
                break;
		}
	}

	/// <summary>
	/// SelectedLevelIndex is 1-based, so level 1 reads row 0 of missionData and levelPlayCount.
	/// </summary>
	void InitMission()
	{
		PlayerData playerData = PlayerDataManager.instance.playerData;
		int currentLvIdx = GlobalData.SelectedLevelIndex;
		MissionData data = CSVData.instance.missionData[currentLvIdx - 1];



        FlurryManager.PlayLevel(currentLvIdx);
        // Setting the count to 1 makes the first-play report and isFirstPlayCurrentLv happen only
        // on the first start of this level.
        if (playerData.levelPlayCount[currentLvIdx - 1] == 0)
        {
            FlurryManager.PlayLevelFirst(currentLvIdx);
            isFirstPlayCurrentLv = true;
            playerData.levelPlayCount[currentLvIdx - 1] = 1;
        }

        // GetStars and GetMissionProgress expect exactly these three slots, in this order.
        gameMissions = new GameMission[3];
		gameMissions[0] = new GameMission(playerState, (GameMissionID)data.mission1, data.star1_number, data.mission1_need - 9001);
		gameMissions[1] = new GameMission(playerState, (GameMissionID)data.mission2, data.star2_number, data.mission2_need - 9001);
		gameMissions[2] = new GameMission(playerState, (GameMissionID)data.mission3, data.star3_number, data.mission3_need - 9001);

		// Set only when the first mission's raw type is 7.
		isShootMission = data.mission1 == 7;

		playerController.gameSpeed = data.basicSpeed;
		// Starts the 30-second speed-up timer from the moment the missions are built.
		nextUpdateTime = Time.time + updateSpeedInterval;
	}

	/// <summary>
	/// Counts the finished missions among the three slots, giving 0 to 3.
	/// </summary>
	public int GetStars()
	{
		int stars = 0;

		for (int i = 0; i < 3; i++)
		{
			if (gameMissions[i].HasFinishMission())
			{
				stars++;
			}
		}

		return stars;
	}

	void InitDailyData()
	{
		// A pending mission patch takes precedence, so the daily patch is left at -1.
		if (patchNeedForMission != -1)
		{
			return;
		}

		DailyMissionWin.CheckDailyMission();

		PlayerData playerData = PlayerDataManager.instance.playerData;

		if (!playerData.isDailyMissionOn)
		{
			return;
		}

		// A daily mission that is already complete needs no patch.
		if (playerData.missionHaveNum >= playerData.missionNeedNum)
		{
			return;
		}

		patchNeedForDailyMission = playerData.missionNeedID;
	}

	/// <summary>
	/// Runs as a coroutine. hasStart stays false until StartMove, so Update does nothing during the
	/// intro. In level modes that lasts about 0.5 s plus 2 s, or 2.2 s for FLy.
	/// </summary>
	IEnumerator Start()
	{
		UIManager.instance.cameraFade.FadeToLight(0.5f);
		InitGameData();
		InitDailyData();
		
		camera = Camera.main.GetComponent<CameraData>();
		UIManager.instance.ShowWin(UIManager.instance.gameWin);

		if (GlobalData.startGameMode != GameMode.EndlessMode && GlobalData.SelectedLevelIndex == 1)
		{
			UIManager.instance.LoadRunningTutorial();
		}

		// Defers playerController.Init by one frame, until after the game window has been shown.
		yield return null;

		playerController.Init();

		if (playerController.pet)
		{
			UIManager.instance.gameWin.InitUav(playerController.pet.numTotal);
		}
		

		//准备动画
		yield return new WaitForSeconds(0.5f);

		if (GlobalData.startGameMode != GameMode.EndlessMode)
		{
			float waitTime = 2.0f;
			if (GlobalData.startGameMode == GameMode.FLy)
			{
				waitTime = 2.2f;
			}

			UIManager.instance.gameWin.ShowMission();
			yield return null;
			// Counts real time, so the mission banner wait still ends if timeScale is 0 (Pause);
			// WaitForSeconds would never finish then.
			float endTime = Time.realtimeSinceStartup + waitTime;
			while (Time.realtimeSinceStartup < endTime)
			{
				yield return null;
			}
		}
		

		StartMove();
		// FLy levels and running levels 1 and 5 skip the start-prop banner. All other cases show
		// it 2.6 s after moving and hide it 2.3 s later.
		if (GlobalData.startGameMode == GameMode.FLy
			|| (GlobalData.startGameMode == GameMode.Running && (GlobalData.SelectedLevelIndex == 1 || GlobalData.SelectedLevelIndex == 5)))
		{
		}
		else
		{
			yield return new WaitForSeconds(2.6f);
			UIManager.instance.gameWin.ShowStartProp();
			yield return new WaitForSeconds(2.3f);
			UIManager.instance.gameWin.HideStartProp();
		}
	}

	/// <summary>
	/// Splits the bar into thirds, one per mission in order. The first unfinished mission fills its
	/// third, getting the previous mission's numInt as its argument. For example, mission 1 done
	/// and mission 2 at half gives 0.5 × 0.3333 + 0.3333 ≈ 0.5.
	/// </summary>
	public float GetMissionProgress()
	{
		if (!gameMissions[0].HasFinishMission())
		{
			return gameMissions[0].GetMissionProgress(0) * 0.3333f;
		}

		if (!gameMissions[1].HasFinishMission())
		{
			return gameMissions[1].GetMissionProgress(gameMissions[0].numInt) * 0.3333f + 0.3333f;
		}

		if (!gameMissions[2].HasFinishMission())
		{
			return gameMissions[2].GetMissionProgress(gameMissions[1].numInt) * 0.3333f + 0.6666f;
		}

		return 1;
	}
	
	/// <summary>
	/// Only sets hasStart; Update starts driving the player on the next frame.
	/// </summary>
	public void StartMove(BoostType boost = BoostType.Null)
	{
		hasStart = true;
	}
	
	public void DieChangeState()
	{
		hasStart = false;
	}

	// Update is called once per frame
	void Update()
	{
		if (!hasStart)
		{
			return;
		}

		// Once every mission is finished, mission checks, input and speed-ups stop. The player
		// keeps moving until hasStopGame is set, and also afterwards while inResultWin is true.
		if (!hasFinishedMission)
		{
			CheckGameMission();

			GetPlayerInput();
			if (inputMsg != MsgType.Null)
			{
				// Hit messages are never forwarded as input, and no input reaches the player while
				// it is invincible.
				if (inputMsg != MsgType.HitOb && inputMsg != MsgType.HitObRoll)
				{
					//1.0.6 bug 200 疯狂点击，出现BUG！持续点击滑动是会出现浮空状态，穿过障碍物
					if (!playerController.invincible)
					{
						playerController.OnMessage(inputMsg);
					}
				}
			}

			UpdateGameSpeed();
		}
		/////////////////////////
		/// 游戏结束的时候
		/// 角色需要继续向前走
		if (!hasStopGame || inResultWin)
		{
			playerController.GameUpdate();
		}
	}

	void UpdateGameSpeed()
	{
		// Outside fly mode, adds 1 to gameSpeed every 30 seconds, capped at 20. Endless mode
		// starts at 9 and reaches the cap after 11 steps, which is 330 seconds.
		if (nextUpdateTime < Time.time && GlobalData.startGameMode != GameMode.FLy)
		{
			float speed = playerController.gameSpeed;
			speed += 1;
			if (speed > 20)
			{
				speed = 20;
			}
			playerController.gameSpeed = speed;
			nextUpdateTime = Time.time + updateSpeedInterval;
		}
	}

	/// <summary>
	/// Endless mode has no missions to check. Otherwise stars are 3 minus the unfinished missions.
	/// hasFinishedMission is set only when all three are done, and because Update then stops
	/// calling this method, GameOver(true) runs once.
	/// </summary>
	void CheckGameMission()
	{
		if (GlobalData.startGameMode == GameMode.EndlessMode)
		{
			return;
		}

		hasFinishedMission = true;
		int starNum = 3;
		for (int i = 0; i < gameMissions.Length; i++)
		{
			if (!gameMissions[i].HasFinishMission())
			{
				hasFinishedMission = false;
				starNum--;
			}
		}

		if (hasFinishedMission)
		{
			GameOver(true);
			UIManager.instance.gameWin.HideMissionState();
			UIManager.instance.gameWin.SetProgressBar(GetMissionProgress(), false);
			
			return;
		}

		// The star UI changes only when the count changes. ShowProgressStar takes a 0-based index,
		// so the first finished mission shows star 0.
		if (starNum != lastFinishedMission)
		{
			UIManager.instance.gameWin.ShowProgressStar(starNum - 1);
			UIManager.instance.gameWin.ShowMissionState();
			lastFinishedMission = starNum;
		}
		UIManager.instance.gameWin.SetProgressBar(GetMissionProgress(), false);
	}

	public bool IsMissionFinished(int i)
	{
		// Returns false before the missions are built or for an empty slot.
		if (gameMissions == null || gameMissions[i] == null)
		{
			return false;
		}

		return gameMissions[i].HasFinishMission();
	}
	
	//获得玩家输入

	public MsgType GetPlayerInput()
	{
		inputMsg = GetTouchInput();
		return inputMsg;
	}

	MsgType GetKeyInput()
	{
		if (Input.GetKeyDown(KeyCode.A))
		{
			return MsgType.Left;
		}
		else if (Input.GetKeyDown(KeyCode.D))
		{
			return MsgType.Right;
		}
		else if (Input.GetKeyDown(KeyCode.W))
		{
			return MsgType.Up;
		}
		else if (Input.GetKeyDown(KeyCode.S))
		{
			return MsgType.Down;
		}
		else if (Input.GetKeyDown(KeyCode.Q))
		{
			return MsgType.Click;
		}
		return MsgType.Null;
	}

	/// <summary>
	/// Tracks only the first touch. Began starts a gesture, and Moved, Ended or Canceled compare
	/// the current position with its start. Once a message is found the gesture is cleared, so one
	/// stroke yields at most one message until the next touch begins.
	/// </summary>
	public MsgType GetTouchInput()
	{
		if (Input.touchCount > 0)
		{
			Touch touch = Input.touches[0];
			if (touch.phase == TouchPhase.Began)
			{
				gesture = new Gesture();
				gesture.startPos = touch.position;
			}
			if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				if (gesture != null)
				{
					gesture.endPos = touch.position;
					MsgType ret = AnalyzeGesture(touch.phase);
					if (ret != MsgType.Null)
					{
						gesture = null;
						return ret;
					}
				}
			}
		}
		return MsgType.Null;
	}

	public class Gesture
	{
		public Vector3 startPos;
		public Vector3 endPos;
	}

	/// <summary>
	/// Measures travel as |dx| + |dy| against MoveThreshod. Below the threshold, only an Ended
	/// touch counts, as a click. Above it, the larger axis picks the direction, and equal axes
	/// count as vertical.
	/// </summary>
	MsgType AnalyzeGesture(TouchPhase phase)
	{
		bool isMoved = (phase == TouchPhase.Moved);
		float x = gesture.endPos.x - gesture.startPos.x;
		float y = gesture.endPos.y - gesture.startPos.y;
		float ax = Mathf.Abs(x);
		float ay = Mathf.Abs(y);
		
		if (ax + ay < MoveThreshod)
		{
			if (phase == TouchPhase.Ended)
			{
				return MsgType.Click;
			}
			else
			{
				return MsgType.Null;
			}
		}

		float temp = ax / (ax + ay);
		// While the finger is still moving, a near-diagonal stroke (horizontal share between 40%
		// and 60%) waits for more travel unless one axis alone passes the threshold. With a
		// threshold of 20, dx 12 and dy 12 return nothing yet.
		if (isMoved && temp > 0.4f && temp < 0.6f && ax < MoveThreshod && ay < MoveThreshod)
		{
			return MsgType.Null;
		}

		if (ax > ay)
		{
			if (x > 0)
			{
				return MsgType.Right;
			}
			else
			{
				return MsgType.Left;
			}
		}
		else
		{
			if (y > 0)
			{
				return MsgType.Up;
			}
			else
			{
				return MsgType.Down;
			}
		}
	}

	/// <summary>
	/// Squares the normalized x tilt while keeping its sign, scales it by controlSensitivity and
	/// clamps it to -1..1. With sensitivity 30, x = 0.1 gives 0.3 and x = 0.2 gives 1.
	/// </summary>
	public float GetAccelerometerForce()
	{
		float x = Input.acceleration.normalized.x;
		// 水平方向向左为负数值，水平方向向右为正数值
		float sign = Mathf.Abs(x) * x * controlSensitivity;
		float accelerometerTilt = Mathf.Clamp(sign, -1.0f, 1.0f);

		return accelerometerTilt;

	}
	
	/// <summary>
	/// Right keys push the value toward -1 and left keys toward +1. With no key held it returns to
	/// 0 without overshooting.
	/// </summary>
	void simulateTilt() {	// Updates value of SimulatedTiltAmount for desktop debugging with keyboard input.
		bool NoInput = true;
		if (Input.GetKey(KeyCode.X) || Input.GetKey(KeyCode.RightArrow)) {
			NoInput = false;
			SimulatedTiltAmount -= SimulatedTiltSpeed * Time.deltaTime;
			if (SimulatedTiltAmount < -1) {
				SimulatedTiltAmount = -1;
			}
		}
		if (Input.GetKey(KeyCode.Z) || Input.GetKey(KeyCode.LeftArrow)) {
			NoInput = false;
			SimulatedTiltAmount += SimulatedTiltSpeed * Time.deltaTime;
			if (SimulatedTiltAmount > 1) {
				SimulatedTiltAmount = 1;
			}
		}
		if (NoInput) {
			if (SimulatedTiltAmount < 0) {
				SimulatedTiltAmount += SimulatedTiltRecovery * Time.deltaTime;
				if (SimulatedTiltAmount > 0) {
					SimulatedTiltAmount = 0;
				}
			}
			if (SimulatedTiltAmount > 0) {
				SimulatedTiltAmount -= SimulatedTiltRecovery * Time.deltaTime;
				if (SimulatedTiltAmount < 0) {
					SimulatedTiltAmount = 0;
				}
			}
		}
	}
	
	private IEnumerator Reload()
	{
		// The short delay comes before the death UI, which is skipped if the missions were
		// finished in the meantime.
		yield return new WaitForSeconds(0.3f);
		if (!hasFinishedMission)
		{
			UIManager.instance.gameWin.OnPlayerDie();
		}
	
		yield return new WaitForSeconds(3);
	}

	/// <summary>
	/// On level one the tutorial is told of the death and the player revives at once. On other
	/// levels the death UI follows after 0.3 s. A death after all missions are finished does
	/// nothing here.
	/// </summary>
	public void OnPlayerDie()
	{
		if (GlobalData.IsLevelOne() && !hasFinishedMission)
		{
			Tutorial.instance.PlayerDie();
			Revive();
		}
		else
		{
			if (!hasFinishedMission)
			{
				StartCoroutine(Reload());
			}
		}
	}

	IEnumerator TutorialRestart()
	{
		UIManager.instance.cameraFade.FadeToBlack(0.3f);
		yield return new WaitForSeconds(0.3f);
		Restart();
	}
	/// <summary>
	/// Reloads the active scene, so Awake and Start run again on fresh objects.
	/// </summary>
	public void Restart()
	{
		Application.LoadLevel(Application.loadedLevel);
	}

	public void Revive()
	{
		// Cancels any pending Reload, Start or GameWin sequence on this component, so a delayed
		// death UI cannot appear after the revive.
		StopAllCoroutines();
		System.GC.Collect();

		UIManager.instance.cameraFade.FadeToLight(1);

		// Level one skips item clearing, which matches GameItemManager never removing items on
		// that level.
		if (!GlobalData.IsLevelOne())
		{
			GameItemManager.instance.Revive();
		}
		playerController.Revive();

		UIManager.instance.gameWin.Reset();
		UIManager.instance.ShowWin(UIManager.instance.gameWin);
	}

	public void Pause()
	{
		// With timeScale 0, Time.time stops and WaitForSeconds in the coroutines stops counting.
		Time.timeScale = 0;
	}

	public void Resume()
	{
		Time.timeScale = 1;
	}
	/// <summary>
	/// A win hands off to the GameWin coroutine, which records three stars later. A loss, or the
	/// end of an endless run, records what was earned now, opens the result window at once and sets
	/// hasStopGame.
	/// </summary>
	public void GameOver(bool win)
	{
        PlayerData playerData = PlayerDataManager.instance.playerData;

        // The result ad is suppressed only on level 1 while the rate prompt has not been shown.
        if (playerData.hasShowRate == false
            && GlobalData.SelectedLevelIndex == 1)
        {

            GlobalData.ShouldShowResultAd = false;
        }
        else
        {
            GlobalData.ShouldShowResultAd = true;
        }
        GlobalData.HasShowResultAd = false;
        

        first3Star = false;
		isGameWin = win;
		//游戏结束
		if (win)
		{
            
            CameraController.instance.ShowSpeed (false, 0.6f);

            FlurryManager.PlayLevelWin(GlobalData.SelectedLevelIndex);
            if (playerData.levelStar[GlobalData.SelectedLevelIndex - 1] != 3)
            {
                FlurryManager.PlayLevelStar(GlobalData.SelectedLevelIndex);
                if (playerData.levelStar[GlobalData.SelectedLevelIndex - 1] == 0)
                {
                    FlurryManager.PlayLevelFirstWin(GlobalData.SelectedLevelIndex);
                }
            }
            StartCoroutine(GameWin());
            
        }
        else
        {
            if (GlobalData.startGameMode != GameMode.EndlessMode)
            {
                int starNum = GetStars();

                if (starNum > 0)
                {
                    FlurryManager.PlayLevelWin(GlobalData.SelectedLevelIndex);
                }
                else
                {
                    FlurryManager.PlayLevelFail(GlobalData.SelectedLevelIndex);
                }
                if (starNum > 0)
                {
                    if (playerData.levelStar[GlobalData.SelectedLevelIndex - 1] == 0)
                    {
                        FlurryManager.PlayLevelFirstWin(GlobalData.SelectedLevelIndex);
                    }
                }

                // Only an improvement is recorded, and starsRemain grows by the difference: a best
                // of 1 followed by 3 now adds 2. The next level unlocks at most up to 99.
                if (playerData.levelStar[GlobalData.SelectedLevelIndex - 1] < starNum)
                {
                    playerData.starsRemain += starNum - playerData.levelStar[GlobalData.SelectedLevelIndex - 1];
                    playerData.levelStar[GlobalData.SelectedLevelIndex - 1] = starNum;

                    if (GlobalData.SelectedLevelIndex + 1 > playerData.nextLevel)
                    {
                        playerData.nextLevel = Mathf.Min(99, GlobalData.SelectedLevelIndex + 1);
                    }
                }

                

            }
            else
            {
                // Reports whole minutes played, truncated.
                FlurryManager.PlayEndlessModeTime((int)((Time.time - gameStartTime) / 60));
            }

            UIManager.instance.ShowWin(UIManager.instance.resultWin);
            
            hasStopGame = true;
        }
    }

	/// <summary>
	/// On the first three-star clear this sets first3Star, adds the missing stars, unlocks the next
	/// level and shows this level's chest window. A repeat clear goes straight to the result
	/// window.
	/// </summary>
	void ShowGameOverUI()
	{
		hasStopGame = true;
		PlayerData playerData = PlayerDataManager.instance.playerData;
		if (playerData.levelStar[GlobalData.SelectedLevelIndex - 1] != 3)
		{
			first3Star = true;
			playerData.starsRemain += 3 - playerData.levelStar[GlobalData.SelectedLevelIndex - 1];
			playerData.levelStar[GlobalData.SelectedLevelIndex - 1] = 3;
			if (GlobalData.SelectedLevelIndex + 1 > playerData.nextLevel)
            {
                playerData.nextLevel = Mathf.Min(99, GlobalData.SelectedLevelIndex + 1);
            }

            OpenBoxWin.SetBox(CSVData.instance.missionData[GlobalData.SelectedLevelIndex - 1].chest - 12001, false);
			UIManager.instance.ShowWin(UIManager.instance.openBoxWin);
		}
		else
		{
			UIManager.instance.ShowWin(UIManager.instance.resultWin);
		}

        
    }

    /// <summary>
    /// The flash runs at timeScale 0.1, so WaitForSeconds(0.08f) lasts about 0.8 s of real time
    /// before normal speed returns.
    /// </summary>
    public IEnumerator GameWin()
    {
        Debug.Log("Enter PlayerShowState state:" + GameController.instance.isGameWin);

        Time.timeScale = 0.1f;

        UIManager.instance.gameWin.MissionComplete(true);

        yield return new WaitForSeconds(0.08f);

        UIManager.instance.gameWin.MissionComplete(false);

        Time.timeScale = 1;

        PlayerData playerData = PlayerDataManager.instance.playerData;
        // Must read levelStar before ShowGameOverUI writes 3 to it, so the star celebration plays
        // only when the level was not already at three stars.
        if (playerData.levelStar[GlobalData.SelectedLevelIndex - 1] != 3)
        {
            SceneObjectsManager.instance.ShowStar();
            int idx = CSVData.instance.missionData[GlobalData.SelectedLevelIndex - 1].chest - 12001;
            ChestData cData = CSVData.instance.chestData[idx];
            int caseLv = cData.caseLevel - 1;

            UIManager.instance.gameWin.ShowAllStarsCollected(caseLv);

            
            yield return new WaitForSeconds(2.5f);
            SceneObjectsManager.instance.HideStar();
        }

        UIManager.instance.gameWin.Hide();

        ShowGameOverUI();
    }

    /// <summary>
    /// Continues from the chest window shown by ShowGameOverUI to the result window.
    /// </summary>
    public void AfterShowBox()
    {
        UIManager.instance.ShowWin(UIManager.instance.resultWin);
    }

}
