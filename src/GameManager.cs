/*
 * Runs one play session: Awake reads the saved level and score, and GameInit sets up the timer,
 * spawn point and level prefab for the static CurrentMode. Update ticks the timer once a second
 * while unpaused, and hits, kills and hostage deaths arrive through the public and internal
 * methods. Failures from the timer, HP or a hostage go through ShowFreeReviveUI, which pauses for
 * one free revive and ends the game on the next failure. In Level mode, CheckPassLevel leads to
 * NextLevel, which saves the best score and unlocks the following level. Time.timeScale and
 * IsGamePause together hold the game still while panels are up.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Indexed by the one-based position from the mission data; SetStartPosition subtracts one.
	/// </summary>
	public Transform[] StartPos;
	public static GameObject player;	
	public bool gameOver = false;
	public static bool nextLevel = false;
	public GameObject TipPlane;
	public UIInit GamePlane;
	public GameObject OverPlane;
	public UILabel OverTitle;
	public GameObject OverStatus;
	public GameObject HomeButton;
	public GameObject RestartButton;
	public GameObject NextButton;
	public GameObject MiniMap;
	public GameObject GunZoom;
	public GameObject Crosshair;
	public GameObject ActionCamera;
	public GameObject ShowFreeRivive;

	public Assets.Scripts.SWAT.SWAT_LevelData LevelDatas;
	public ParticleSystem HitHeroParticle;
	public Canvas EasyTouchControlsCanvas;

	[HideInInspector]
	public int curLevel;
	int bestScore = 0;
	int curScore = 0;
	float time = 0;
	float curTime = 0;
	float lastTime = 0;
	int curPosition = 1;
	[HideInInspector]
	public int DestroyCarsNum = 0;
	[HideInInspector]
	public int KillEnemyNum = 0;
	public enum GameMode {Level, Challenge, Survival};
	private int PlayerHP = 0;
	public int HeroHP = 100;
	bool IsHostageDead = false;
	public static GameMode CurrentMode = GameMode.Level;
	private bool IsFreeRevived = false;
	/// <summary>
	/// Starts true; in Level mode it stays set until StartGame, so the timer waits for the tip
	/// panel.
	/// </summary>
	[HideInInspector]
	public bool IsGamePause = true;

	public static GameManager instance = null;

	void Awake () {

		Application.targetFrameRate = 30;
		instance = this;

		player = GameObject.FindGameObjectWithTag("Player");
		// CurLevel is saved one-based; subtracting one gives the Missions index, so the default 1
		// means index 0.
		curLevel = PlayerPrefs.GetInt("CurLevel", 1) - 1;
		curScore = PlayerPrefs.GetInt("CurScore", 0);
		GameInit();

		gameOver = false;
		nextLevel = false;
	}
	void Start () {
		RiseSdk.Instance.CloseBanner();
		lastTime = Time.time;

		ShowFreeRivive.SetActive(false);
		OverPlane.SetActive(false);
		switch (CurrentMode)
		{
			case GameMode.Level:
				Time.timeScale = 0;
				ActionCamera.SetActive(false);
				TipPlane.SetActive(true);
				GamePlane.gameObject.SetActive(false);
				break;
			case GameMode.Challenge:
				TipPlane.SetActive(false);
				GamePlane.gameObject.SetActive(true);
				break;
			case GameMode.Survival:
				TipPlane.SetActive(false);
				GamePlane.gameObject.SetActive(true);
				break;
		}
	}

	void Update() {
		if (gameOver || nextLevel || IsGamePause)
			return;

		// Fires at most once per second of scaled time, and not while timeScale is zero or the
		// timer has run out.
		if (Time.time > lastTime + 1 && curTime > 0 && Time.timeScale > 1e-06f)
		{
			lastTime = Time.time;
			// Survival counts survived seconds up from 1; other modes count LimitTime down, so 60
			// reaches 0 after sixty ticks.
			if (CurrentMode == GameMode.Survival)
				curTime ++;
			else 
				curTime --;
			// Only Level mode can be passed here.
			if (CurrentMode == GameMode.Level)
				CheckPassLevel();
		}
		else if (CurrentMode != GameMode.Survival && curTime <= 0)
		{
			// Survival is excluded, since its count never reaches zero; it fails only through HP
			// or a hostage.
			ShowFreeReviveUI();
		}
	}
	/// <summary>
	/// Refills HP and, outside Survival, gives 30 seconds. IsFreeRevived makes the next failure skip the prompt.
	/// </summary>
	public void FreeRevive()
	{
		Time.timeScale = 1;
		IsFreeRevived = true;
		IsGamePause = false;
		ShowFreeRivive.SetActive(false);
		EasyTouchControlsCanvas.enabled = true;
		IsHostageDead = false;
		HeroHP = 100;
		GamePlane.transform.Find("Life/LifeBar_Top").GetComponent<UISprite>().fillAmount = 1.0f;
		// With curTime above zero, Update takes the ticking branch again instead of reopening the
		// prompt. Survival's curTime is the time survived and is kept.
		if (CurrentMode != GameMode.Survival)
			curTime = 30;
	}
	/// <summary>
	/// The tip panel's start button: closes the tip and lets the Level-mode timer run.
	/// </summary>
	public void StartGame()
	{
		TipPlane.SetActive(false);
		GamePlane.gameObject.SetActive(true);
		Time.timeScale = 1;
		IsGamePause = false;
		EasyTouchControlsCanvas.enabled = true;
	}
	void ShowFreeReviveUI()
	{
		// After one free revive, the next failure ends the game directly.
		if (IsFreeRevived)
		{
			GameOver();
		}
		else
		{
			Time.timeScale = 0;
			IsGamePause = true;

			ShowFreeRivive.SetActive(true);
			EasyTouchControlsCanvas.enabled = false;
		}
	}
	public void GameOver () {
		gameOver = true;
		EasyTouchControlsCanvas.enabled = false;
		GamePlane.gameObject.SetActive(false);
		ShowFreeRivive.SetActive(false);
		OverPlane.SetActive(true);
		RestartButton.SetActive(true);
		OverTitle.text = "FAILED";		
		SetOverStatus();
		NextButton.SetActive(false);
		MiniMap.SetActive(false);
		RiseSdk.Instance.ShowAd("passlevel");
	}
	void NextLevel() {
		// The key joins the mode name and the zero-based level, e.g. "BestScoreLevel0" for the
		// first Level mission.
		bestScore = PlayerPrefs.GetInt("BestScore"+ CurrentMode + curLevel, 0);
		MiniMap.SetActive(false);
		nextLevel = true;
		GamePlane.gameObject.SetActive(false);
		OverPlane.SetActive(true);
		EasyTouchControlsCanvas.enabled = false;

		if (curScore > bestScore)
		{
			bestScore = curScore;
			PlayerPrefs.SetInt("BestScore"+ CurrentMode + curLevel, curScore);
		}
		OverTitle.text = "SUCCESS";
		SetOverStatus();
		// Shown only if another mission exists: with 5 missions, curLevel 4 gives 5 < 5, which is
		// false.
		NextButton.SetActive(curLevel + 1 < LevelDatas.Missions.Length);
		RestartButton.SetActive(false);

		// curLevel is zero-based, so the next one-based level is curLevel + 2: finishing index 0
		// unlocks "Level2" and saves CurLevel 2, which Awake reads back as index 1.
		int NextLevel = curLevel + 1 + 1;
		PlayerPrefs.SetInt("Level" + NextLevel, 1);
		// Capped at the mission count, so CurLevel never points past the last mission.
		PlayerPrefs.SetInt("CurLevel", NextLevel >= LevelDatas.Missions.Length ? LevelDatas.Missions.Length : NextLevel);
		RiseSdk.Instance.ShowAd("passlevel");
	}

	IEnumerator ShowPasslevelAD()
    {
        yield return new WaitForSeconds(2);
		RiseSdk.Instance.ShowAd("passlevel");
    }

	void SetOverStatus() {
		bestScore = PlayerPrefs.GetInt("BestScore" + CurrentMode + curLevel, 0);
		if (curScore > bestScore)
		{
			bestScore = curScore;
			PlayerPrefs.SetInt("BestScore" + CurrentMode + curLevel, curScore);
		}

		// Values go into the labels at indices 1, 3, 5 and 7, in GetComponentsInChildren order.
		UILabel[] labels = OverStatus.GetComponentsInChildren<UILabel>();		
		// Remaining time in the countdown modes, survived time in Survival.
		labels[1].text = TimeUtil.FormatSecondToString((int)curTime, true);
		labels[3].text = KillEnemyNum + " / " + LevelDatas.Missions[curLevel].KillEnemy;
		labels[5].text = (curScore).ToString();
		labels[7].text = bestScore.ToString();
	}

	void SetStartPosition(int position) {
		player.transform.position = StartPos[position - 1].position;
		player.transform.rotation = StartPos[position - 1].rotation;
	}

	void GameInit() {

		HitHeroParticle.gameObject.SetActive(false);

		AudioManager.Instance.Play("GameBgm");
		// Float division turns HP into a 0–1 fill, so 75 gives 0.75, where integer division would
		// give 0.
		GamePlane.transform.Find("Life/LifeBar_Top").GetComponent<UISprite>().fillAmount =  HeroHP/ 100.0f;

		DestroyCarsNum = 0;
		KillEnemyNum = 0;
		IsHostageDead = false;
		IsFreeRevived = false;
		switch (CurrentMode)
		{
			case GameMode.Level:
				Time.timeScale = 0;	
				IsGamePause = true;
				EasyTouchControlsCanvas.enabled = false;
				// Level mode loads the prefab "Levels/Level N", with N = curLevel + 1.
				curTime = LevelDatas.Missions[curLevel].LimitTime;
				_CurPosition = LevelDatas.Missions[curLevel].PlayerPos;
				Instantiate(Resources.Load("Levels/Level " + (curLevel + 1)), new Vector3(0, 0, 0), Quaternion.identity);
				break;
			case GameMode.Challenge:	
				curLevel = 0;
				IsGamePause = false;
				GameObject ChallengeLevels = (GameObject)Instantiate(Resources.Load("Challenge/Challenge"), new Vector3(0, 0, 0), Quaternion.identity);
				// Challenge and Survival swap LevelDatas for the component on the loaded prefab
				// and always use mission 0.
				LevelDatas = ChallengeLevels.GetComponent<Assets.Scripts.SWAT.SWAT_LevelData>();
				curTime = LevelDatas.Missions[0].LimitTime;
				_CurPosition = LevelDatas.Missions[0].PlayerPos;
				break;
			case GameMode.Survival:	
				curLevel = 0;
				IsGamePause = false;
				// Starts at 1 because Update's tick requires curTime > 0.
				curTime = 1;
				GameObject SurvivalLevels = (GameObject)Instantiate(Resources.Load("Survival/Survival"), new Vector3(0, 0, 0), Quaternion.identity);
				LevelDatas = SurvivalLevels.GetComponent<Assets.Scripts.SWAT.SWAT_LevelData>();
				_CurPosition = LevelDatas.Missions[0].PlayerPos;
				break;
		}
		SetStartPosition(_CurPosition);
		
		MiniMap.SetActive(false);
	}
	public int _CurPosition
	{
		get {return curPosition;}
		set {curPosition = value;}
	}
	public int _CurScore
	{
		get {return curScore;}
		set {curScore = value;}
	}
	public float _CurTime
	{
		get {return curTime;}
	}

	public void HurtPlayer(int AttackDamage)
	{
		// Hits after HP reaches zero are ignored, so the revive prompt opens once per death.
		if (HeroHP <= 0)
		{
			return ;
		}
		
		HitHeroParticle.gameObject.SetActive(true);
		HitHeroParticle.Play(true);

		NGUITools.PlaySound(Resources.Load("Audio/Hurt") as AudioClip);
		GamePlane.GetHurt();

		HeroHP -= AttackDamage;
		if (HeroHP <= 0)
		{
			// Clamped so the life bar fill never goes negative.
			HeroHP = 0;
			ShowFreeReviveUI();
		}
		GamePlane.transform.Find("Life/LifeBar_Top").GetComponent<UISprite>().fillAmount =  HeroHP/ 100.0f;
	}

	internal void DestroyCar( int score)
	{
		DestroyCarsNum ++;
		_CurScore +=score;
	}

	internal void KillEnemy(int score)
	{
		KillEnemyNum ++;
		_CurScore +=score;
	}

	internal void KillHostage()
	{
		// A hostage death is a failure in every mode.
		IsHostageDead = true;
		ShowFreeReviveUI();
	}

	void CheckPassLevel()
	{

		// All three mission targets must be met together.
		if (KillEnemyNum >= LevelDatas.Missions[curLevel].KillEnemy && DestroyCarsNum >= LevelDatas.Missions[curLevel].ShootCar 
			&& _CurScore >= LevelDatas.Missions[curLevel].GetScore)
		{
			NextLevel();
		}
	}

	public void DestroyDestructibleObject(int score)
	{
		// Adds score only; it doesn't count toward the ShootCar target.
		_CurScore += score;
	}
}
