/*
 * Holds one shared Music object per layer name as a static readonly field, so every caller, such
 * as SoundManager's layer list, works on the same instance and its state (its ac source, its muted
 * flag).
 */
using UnityEngine;

namespace UnityEngine {

/// <summary>
/// The music layers played through AudioPlayerEx, each loaded from Resources/Sfx/ by its name.
/// </summary>
public static class Musics
{
	/// <summary>
	/// Each field is built once; the order of SoundManager's layers array, not the order here,
	/// decides which layers a given music state turns on.
	/// </summary>
	public static readonly Music music_highbass1 = new Music("music_highbass1");
	public static readonly Music music_highdrum1 = new Music("music_highdrum1");
	public static readonly Music music_menu = new Music("music_menu");
	public static readonly Music music_percus = new Music("music_percus");
	public static readonly Music music_slowbass1 = new Music("music_slowbass1");
	public static readonly Music music_slowdrum1 = new Music("music_slowdrum1");
	public static readonly Music music_slowdrum2 = new Music("music_slowdrum2");
	public static readonly Music music_alert1 = new Music("music_alert1");
	public static readonly Music music_alert2 = new Music("music_alert2");
	public static readonly Music music_alert3 = new Music("music_alert3");
	public static readonly Music music_combo4 = new Music("music_combo4");
	public static readonly Music RS_music6 = new Music("RS_music6");
	public static readonly Music RS_music7 = new Music("RS_music7");
}

}
