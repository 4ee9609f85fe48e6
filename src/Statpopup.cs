/*
 * Singleton stats popup over the player's stored statistics. GetFullString fills paired caption
 * and value labels. GetOneLineString builds the single-line ticker text, which MenuBarHud reads
 * from lineStatstr and scrolls. ShowStat logs a tracking event and refreshes the labels but does
 * not call Show itself, while HideStat goes through the base Hide. MoveStatLine rotates
 * lineStatstr by one character.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Statpopup : MessagePopup {

	private static Statpopup _instance;

	public Text values;
	/// <summary>
	/// Set only by GetOneLineString and rotated by MoveStatLine; it is stale or unset until
	/// GetOneLineString has run.
	/// </summary>
	public string lineStatstr;
	public string fullStatstr;
	public string fullvaluestr;

	public Text bestScore;
	public Text bestDistance;
	public Text totalDistance;
	public Text averageAccuracy;
	public Text targetKilled;
	public Text bonusTargetKilled;
	public Text malusTargetKilled;
	public Text totalTimePlayed;
	public Text longestGame;
	public Text gameCount;
	
	public Text bestScoreValue;
	public Text bestDistanceValue;
	public Text totalDistanceValue;
	public Text averageAccuracyValue;
	public Text targetKilledValue;
	public Text bonusTargetKilledValue;
	public Text malusTargetKilledValue;
	public Text totalTimePlayedValue;
	public Text longestGameValue;
	public Text gameCountValue;
	
	public static Statpopup Instance {
		get { return _instance; }
	}
	
	void Awake()
	{
		if (_instance != null && _instance != this) {
			Destroy (this);
			Destroy (this.gameObject);
			return;
		} else {
			_instance = this;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		// Only the move timings are set here; the base Show and Hide set the scale timings
		// themselves.
		for(int i = 0 ; i < animated.Count; ++i)
		{
			animated[i].m_MoveIn.Time = ValuesManager.Instance.TransitionDuration;
			animated[i].m_MoveIn.Delay = 0;
			animated[i].m_MoveOut.Time = ValuesManager.Instance.TransitionDuration;
			animated[i].m_MoveOut.Delay = 0;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void GetFullString()
	{
		// The score placeholder is stripped so the caption stands alone, with the number shown in
		// bestScoreValue.
		bestScore.text = TextManager.translate["BestScore"].Replace(": %1s",string.Empty);
		bestDistance.text = TextManager.translate["BestDistance"];
		totalDistance.text = TextManager.translate["DistanceTotale"];
		averageAccuracy.text = TextManager.translate["AccuracyMedian"];
		targetKilled.text = TextManager.translate["TargetKilled"];
		bonusTargetKilled.text = TextManager.translate["BonusTargetKilled"];
		malusTargetKilled.text = TextManager.translate["MalusTargetKilled"];
		totalTimePlayed.text = TextManager.translate["DurationTotale"];
		longestGame.text = TextManager.translate["DurationMax"];
		gameCount.text = TextManager.translate["GamePlayed"];
		
		// Units are appended as plain text: m for distances, % for accuracy and s for durations.
		// Values are shown as stored, with no rounding or formatting.
		bestScoreValue.text = string.Empty + Player.Instance.bestScore.val;
		bestDistanceValue.text =  string.Empty + Player.Instance.bestDistance.val + " m";
		totalDistanceValue.text =  string.Empty + Player.Instance.distanceTotaleStat.val + " m";
		averageAccuracyValue.text = string.Empty + Player.Instance.accuracyMedian.val + " %";
		targetKilledValue.text =  string.Empty + Player.Instance.targetKilled.val;
		bonusTargetKilledValue.text = string.Empty + Player.Instance.bonusTarketKilled.val;
		malusTargetKilledValue.text = string.Empty + Player.Instance.malusTargetKilled.val;
		totalTimePlayedValue.text =  string.Empty + Player.Instance.totalDuration.val + " s";
		longestGameValue.text = string.Empty + Player.Instance.maxDuration.val + " s";
		gameCountValue.text =  string.Empty + Player.Instance.gameCount.val;
	}

	public void GetOneLineString()
	{
		string lineFull = string.Empty;

		// Only the best-score entry fills the %1s placeholder in its own translation. The other
		// entries append ' : ' and the value, giving for example 'caption : 12'.
		lineFull = lineFull + TextManager.translate["BestScore"].Replace("%1s",string.Empty + Player.Instance.bestScore.val);
		lineFull += "   /   ";
		lineFull = lineFull + TextManager.translate["BestDistance"] + " : " + Player.Instance.bestDistance.val;
		lineFull += "   /   ";
		lineFull = lineFull + TextManager.translate["DistanceTotale"] + " : " + Player.Instance.distanceTotaleStat.val;
		lineFull += "   /   ";
		lineFull = lineFull + TextManager.translate["AccuracyMedian"] + " : " + Player.Instance.accuracyMedian.val;
		lineFull += "   /   ";
		lineFull = lineFull + TextManager.translate["TargetKilled"] + " : " + Player.Instance.targetKilled.val;
		lineFull += "   /   ";
		lineFull = lineFull + TextManager.translate["BonusTargetKilled"] + " : " + Player.Instance.bonusTarketKilled.val;
		lineFull += "   /   ";
		lineFull = lineFull + TextManager.translate["MalusTargetKilled"] + " : " + Player.Instance.malusTargetKilled.val;
		lineFull += "   /   ";
		lineFull = lineFull + TextManager.translate["DurationTotale"] + " : " + Player.Instance.totalDuration.val;
		lineFull += "   /   ";
		lineFull = lineFull + TextManager.translate["DurationMax"] + " : " + Player.Instance.maxDuration.val;
		lineFull += "   /   ";
		lineFull = lineFull + TextManager.translate["GamePlayed"] + " : " + Player.Instance.gameCount.val;
		// The trailing separator keeps the last and first entries apart when MoveStatLine rotates
		// the text.
		lineFull += "   /   ";

		lineStatstr = lineFull;
	}

	public void ShowStat()
	{
		PluginScript.Instance.track("menu/Stats");
		GetFullString();
	}
	
	public void HideStat()
	{
		Hide();
	}

	public string MoveStatLine()
	{
		// Takes the first character and appends it at the end, so 'abc' becomes 'bca'. The string
		// needs at least one character, since indexing an empty string throws.
		string thisChar = string.Empty + lineStatstr[0];

		lineStatstr = lineStatstr.Remove(0,1);
		lineStatstr += thisChar;

		return lineStatstr;
	}
}
