// Stand-in for the engine's media and canvas types: plain data, nothing drawn or heard. An
// AudioSource plays on the simulated clock.
namespace UnityEngine
{
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class TextAsset : Object
	{
		public readonly string text;

		public TextAsset(string text) { this.text = text; }
	}

	public class Texture2D : Object
	{
		public readonly int width, height;

		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;

		/// <summary>
		/// Rect and pivot are ignored; only the texture and its name are kept.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = texture?.name }; }
	}

	public struct CharacterInfo
	{
		public int glyphWidth;
		public int advance;
	}

	public class Font : Object
	{
		public Font(string name = "Font") { this.name = name; }

		/// <summary>Every character advances six tenths of the size; a space draws no glyph.</summary>
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
		{
			// Always reports the character as found; Unity's Font returns false for characters not
			// yet requested into its texture.
			int w = (int)(size * 0.6f);
			info = new CharacterInfo { glyphWidth = char.IsWhiteSpace(ch) ? 0 : w, advance = w };
			return true;
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop, mute, bypassEffects, bypassListenerEffects, bypassReverbZones, playOnAwake;
		public int priority = 128;
		bool playing;
		double start;
		float pausedAt = -1f;

		float elapsed { get { return (float)(Host.now - start); } }

		public bool isPlaying
		{
			get
			{
				if (playing && clip != null && !loop && elapsed >= clip.length) playing = false;
				return playing && clip != null;
			}
		}

		public float time
		{
			get { return !isPlaying ? (pausedAt >= 0 ? pausedAt : 0f) : loop && clip.length > 0 ? elapsed % clip.length : elapsed; }
			set { start = Host.now - value; }
		}

		public void Play()
		{
			start = Host.now - (pausedAt >= 0 ? pausedAt : 0f);
			pausedAt = -1f;
			playing = clip != null;
		}

		public void Pause()
		{
			if (isPlaying) pausedAt = time;
			playing = false;
		}

		public void Stop()
		{
			playing = false;
			pausedAt = -1f;
		}
	}

	public class Canvas : Behaviour
	{
		public int sortingOrder;
		public float scaleFactor = 1f;
	}
}
