using UnityEngine;

/// <summary>
/// Scene singleton running a round: its clock, distance, score and shots, the tutorial on the very
/// first round, the saved stats and the current mission.
/// </summary>
public class Player : MonoBehaviour {

	private static Player _instance;
	public static Player Instance { get { return _instance; } }

	[System.Serializable]
	public class Timer {
		public float secondes;
	}

	public int Score;
	public float distanceTotale;
	public bool isInGame;
	public bool isGameOver;
	public bool IsPaused;
	public bool inTuto;
	public Timer timer = new Timer();

	/// <summary>
	/// Round counters raised by the target gameplay; targetsHit counts bonus and malus hits too.
	/// </summary>
	public int targetsHit;
	public int bonusHit;
	public int malusHit;
	public int shotsMissed;

	public PlayerPreferenceBool tutoDone;

	public PlayerPreference bestScore;
	public PlayerPreference bestDistance;
	public PlayerPreference distanceTotaleStat;
	public PlayerPreference accuracyMedian;
	public PlayerPreference targetKilled;
	public PlayerPreference bonusTarketKilled;
	public PlayerPreference malusTargetKilled;
	public PlayerPreference totalDuration;
	public PlayerPreference maxDuration;
	public PlayerPreference gameCount;

	/// <summary>
	/// The current MissionType, its progress and the rounds played since it began.
	/// </summary>
	public PlayerPreference missionType;
	public PlayerPreference missionProgress;
	public PlayerPreference missionGames;

	public GameObject lazer;
	public float lazerDuration = 0.1f;

	/// <summary>
	/// Camera background per colour state; state 0 is the menus', 1 a round's start.
	/// </summary>
	public Color[] gameColors;
	public float colorFadeTime = 1f;
	private Color fadeFrom;
	private Color fadeTo;
	private float fadeT = 1f;

	private bool statsRecorded = true;

	void Awake ()
	{
		if (_instance != null && _instance != this) {
			Destroy(this);
			Destroy(this.gameObject);
			return;
		}
		_instance = this;
	}

	public void Reset ()
	{
		Score = 0;
		distanceTotale = 0;
		timer.secondes = 0;
		targetsHit = 0;
		bonusHit = 0;
		malusHit = 0;
		shotsMissed = 0;
		isInGame = true;
		isGameOver = false;
		IsPaused = false;
		statsRecorded = false;
		SurchauffeBar.Instance.Reset();
		SoundBank.Instance.StopMenu();
		SoundBank.Instance.StartAllWhenEnterGame();
		SoundManager.ins.SetGameMusicState(0, true);
		SetGameColorState(1, false);
		RefreshHud();
		if (!tutoDone.val) {
			inTuto = true;
			HudManager.Instance.ShowTutoPopup();
		}
	}

	public void LeaveTuto ()
	{
		inTuto = false;
		tutoDone.val = true;
	}

	void Update ()
	{
		if (fadeT < 1f) {
			fadeT += Time.deltaTime / colorFadeTime;
			Camera.main.backgroundColor = Color.Lerp(fadeFrom, fadeTo, fadeT);
		}
		if (!isInGame || IsPaused || isGameOver || inTuto) {
			return;
		}
		timer.secondes = Mathf.Min(timer.secondes + Time.deltaTime, ValuesManager.Instance.GameDuration);
		distanceTotale += ValuesManager.Instance.RailSpeed * Time.deltaTime;
		RefreshHud();
		if (timer.secondes >= ValuesManager.Instance.GameDuration) {
			EndGame();
			if (HudManager.Instance.useProHud.val) {
				GameProHud.Instance.GameOver();
			}
			else {
				GameHud.Instance.GameOver();
			}
		}
	}

	void RefreshHud ()
	{
		string left = "" + Mathf.CeilToInt(ValuesManager.Instance.GameDuration - timer.secondes);
		if (HudManager.Instance.useProHud.val) {
			GameProHud.Instance.UpdateTimerDisplay(left);
			GameProHud.Instance.UpdateDistance();
			GameProHud.Instance.UpdateScore();
		}
		else {
			GameHud.Instance.UpdateTimerDisplay(left);
			GameHud.Instance.UpdateDistance();
			GameHud.Instance.UpdateScore();
		}
	}

	public void Pause ()
	{
		IsPaused = true;
	}

	/// <summary>
	/// Also brings the in-game screen back: the back key and PauseHud's Resume only call this.
	/// </summary>
	public void UnPause ()
	{
		IsPaused = false;
		HudManager.Instance.Show(AllScreens.Ingame);
	}

	/// <summary>
	/// Called when time runs out, then again by the results screen, or by the pause screen's home
	/// and retry buttons: the round's stats are recorded by the first call only.
	/// </summary>
	public void EndGame ()
	{
		isGameOver = true;
		if (statsRecorded) {
			return;
		}
		statsRecorded = true;
		int distance = (int)distanceTotale;
		int duration = (int)timer.secondes;
		bestScore.val = System.Math.Max(bestScore.val, Score);
		bestDistance.val = System.Math.Max(bestDistance.val, distance);
		distanceTotaleStat.val += distance;
		accuracyMedian.val = (accuracyMedian.val * gameCount.val + Accuracy()) / (gameCount.val + 1);
		targetKilled.val += targetsHit;
		bonusTarketKilled.val += bonusHit;
		malusTargetKilled.val += malusHit;
		totalDuration.val += duration;
		maxDuration.val = System.Math.Max(maxDuration.val, duration);
		gameCount.val++;
	}

	int Accuracy ()
	{
		int shots = targetsHit + shotsMissed;
		return shots == 0 ? 0 : targetsHit * 100 / shots;
	}

	/// <summary>
	/// A tap that hit nothing: a missed shot, and the end of any combo.
	/// </summary>
	public void TargetMissed ()
	{
		shotsMissed++;
		if (HudManager.Instance.useProHud.val) {
			GameProHud.Instance.SetNoCombo();
		}
		else {
			GameHud.Instance.SetNoCombo();
		}
		SoundBank.Instance.LeaveCombo();
	}

	public void DrawLazerShot (Vector3 dest)
	{
		lazer.transform.position = dest;
		lazer.SetActive(true);
		CancelInvoke("HideLazer");
		Invoke("HideLazer", lazerDuration);
	}

	void HideLazer ()
	{
		lazer.SetActive(false);
	}

	public void SetGameColorState (int state, bool immediate)
	{
		fadeTo = gameColors[state];
		if (immediate) {
			fadeT = 1f;
			Camera.main.backgroundColor = fadeTo;
		}
		else {
			fadeFrom = Camera.main.backgroundColor;
			fadeT = 0f;
		}
	}

	/// <summary>
	/// InSingleGame missions compare this round to the goal; the others add this round to the
	/// rounds since the mission began (accuracy as their average, five rounds at most for
	/// GetXscoreInFiveGame, after which the count starts again).
	/// </summary>
	public void CheckMissionSuccess ()
	{
		MissionType type = (MissionType)missionType.val;
		int goal = ValuesManager.Instance.missionGoals[missionType.val];
		int value = RoundValue(type);
		missionGames.val++;
		if (type != MissionType.FlyXmetterInSingleGame && type != MissionType.ShootXtargetInSingleGame) {
			missionProgress.val += value;
			value = missionProgress.val;
			if (type == MissionType.FinishWithXaccuracy) {
				value /= missionGames.val;
			}
		}
		if (value < goal) {
			if (type == MissionType.GetXscoreInFiveGame && missionGames.val >= 5) {
				missionProgress.val = 0;
				missionGames.val = 0;
			}
			return;
		}
		int gold = ValuesManager.Instance.missionGold;
		int xp = ValuesManager.Instance.missionXp;
		string text = TextManager.translate["mission_" + type].Replace("%1s", "" + goal);
		HudManager.Instance.ShowMissionPopup(TextManager.translate["mission_title"], text, gold, xp);
		GoldManager.Instance.AddGoldToGive(gold);
		RankManager.Instance.AddXpToGive(xp);
		int count = (int)MissionType.COUNT;
		missionType.val = (missionType.val + Random.Range(1, count)) % count;
		missionProgress.val = 0;
		missionGames.val = 0;
	}

	int RoundValue (MissionType type)
	{
		switch (type) {
		case MissionType.HoldXseconds:
			return (int)timer.secondes;
		case MissionType.FinishWithXaccuracy:
			return Accuracy();
		case MissionType.FlyXmetter:
		case MissionType.FlyXmetterInSingleGame:
			return (int)distanceTotale;
		case MissionType.ShootXtarget:
		case MissionType.ShootXtargetInSingleGame:
			return targetsHit;
		case MissionType.ShootXbonusTarget:
			return bonusHit;
		case MissionType.ShootXmalusTarget:
			return malusHit;
		default:
			return Score;
		}
	}
}
