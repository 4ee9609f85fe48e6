/// <summary>
/// Declares shared enums used across the game and its plugin bridges. They cover Facebook
/// permission names, screens, mission and target kinds, ad sizes and positions, purchase states,
/// calendar units, JSON binary tags and native dialog modes. Most are plain lists, but AdPos and
/// CalendarUnit use distinct bit values so members can be combined.
/// </summary>
public enum enumPermission { public_profile, user_friends, email, read_friendlists, publish_actions, user_activities, user_birthday, user_likes, user_games_activity,
	user_groups, user_photos, user_location, user_actions } ;

public enum AllScreens { Home, Qg, Shop, Facebook, Settings, Ingame, Pause, GoodJob, Quit, Continue };

public enum MissionType { HoldXseconds, FinishWithXaccuracy, FlyXmetter, FlyXmetterInSingleGame, ShootXtarget, ShootXtargetInSingleGame,
	ShootXbonusTarget, ShootXmalusTarget, GetXscore, GetXscoreInFiveGame, COUNT };

public enum TargetType { normal, TimeTarget, ScaleTarget, ScoreTarget, FreezeTarget, StopTimeTarget, SlowCamTarget, IncreaseItemMove,
	Surchauffe, ScaleDownTarget, LoseTimeTarget };

namespace PluginProps
{
	public enum AdType { BANNER = 1, SQUARE = 2,LEADERBOARD = 3, LARGEBANNER = 4 , SMARTBANNER=5};

	public enum AdPos {

		/// <summary>
		/// Each position is a distinct power of two, so positions can be OR-combined into one int,
		/// as AdUserPos does.
		/// </summary>
		LEFT = 1, TOP = 2, RIGHT = 4, BOTTOM = 8, CENTER_VERTICAL = 16, CENTER_HORIZONTAL = 32,
		
		CENTER = 64

	};

	public enum AdUserType { BANNER = 1, SQUARE = 2 };

	public enum AdUserPos
	{
		/// <summary>
		/// Each value ORs a horizontal bit with a vertical bit; for example TOPLEFT = LEFT(1) |
		/// TOP(2) = 3, and TOP = CENTER_HORIZONTAL(32) | TOP(2) = 34.
		/// </summary>
		TOPLEFT = (int)(AdPos.LEFT | AdPos.TOP), TOP = (int)(AdPos.CENTER_HORIZONTAL | AdPos.TOP), TOPRIGHT = (int)(AdPos.RIGHT | AdPos.TOP),

		/// <summary>
		/// CENTER combines the two centering bits: 32 | 16 = 48.
		/// </summary>
		LEFT = (int)(AdPos.LEFT | AdPos.CENTER_VERTICAL), CENTER = (int)(AdPos.CENTER_HORIZONTAL | AdPos.CENTER_VERTICAL), RIGHT = (int)(AdPos.RIGHT | AdPos.CENTER_VERTICAL),

		BOTTOMLEFT = (int)(AdPos.LEFT | AdPos.BOTTOM), BOTTOM = (int)(AdPos.CENTER_HORIZONTAL | AdPos.BOTTOM), BOTTOMRIGHT = (int)(AdPos.RIGHT | AdPos.BOTTOM)
	};

	public enum InAppType
	{
		InAppNoPayment = 0,
		
		//customer has not selected something to buy
		InAppNoWantToBuy = 1,
		
		//customer selected an item 
		InAppWantToBuy = 2,
		InAppFailed = 3,
		InAppRestored = 4,
		InAppRestoredFailed = 5,
		InAppBuyed = 6,
		InAppRefound = 7
	};

	public enum CalendarUnit {
		/// <summary>
		/// Each unit is a single bit starting at 0x4, so units can be combined as flags; Day is
		/// 0x10 = 16.
		/// </summary>
		Year = 0x0000004,
		Month = 0x0000008,
		Day = 0x0000010,
		Hour = 0x0000020,
		Minute = 0x0000040,
		Second = 0x0000080,
		Week = 0x0000100,
	};
}

namespace SimpleJSON{
	public enum JSONBinaryTag {
		Array = 1,
		Class = 2,
		Value = 3,
		IntValue = 4,
		DoubleValue = 5,
		BoolValue = 6,
		FloatValue = 7
	}
}

namespace NativeDialogModes
{
	public enum eModes
	{
		WEBVIEW_DIALOG_MODE = 0,
		FAST_APP_SWITCH_SHARE_DIALOG
	};
}
