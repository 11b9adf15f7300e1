// Stand-in for the Unity engine: the GUI, kept for the host to print or check, with input, screen, time and
// player prefs, each read from the current world. The art is blank: textures, fonts and materials hold no image.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Font : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		Vector2 offset;

		// One texture a material: the name is not kept.
		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			this.offset = offset;
		}

		public Vector2 GetTextureOffset(string propertyName)
		{
			return offset;
		}
	}

	public class Renderer : Behaviour
	{
		public Material material = new Material();
	}

	public enum FontStyle { Normal, Bold }

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIContent
	{
		public string text;

		public GUIContent(string text)
		{
			this.text = text;
		}
	}

	public class GUIStyle
	{
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public GUIStyleState normal = new GUIStyleState();

		public Vector2 CalcSize(GUIContent content)
		{
			int size = fontSize == 0 ? 13 : fontSize;
			return new Vector2(content.text.Length * size * 0.6f, size * 1.2f);
		}
	}

	// What one GUI call drew.
	public class Drawing
	{
		public Rect rect;
		public string text;
		public Texture image;
		public Color color;

		public override string ToString()
		{
			string what = image == null ? text : image.name + " " + rect.height;
			return color.a < 1 ? what + " (alpha " + color.a.ToString("0.00") + ")" : what;
		}
	}

	public static class GUI
	{
		public static Color color = Color.white;

		static void Draw(Rect position, string text, Texture image)
		{
			World.current.drawn.Add(new Drawing { rect = position, text = text, image = image, color = color });
		}

		public static void Label(Rect position, string text, GUIStyle style = null)
		{
			Draw(position, text, null);
		}

		public static void Box(Rect position, string text)
		{
			Draw(position, "[" + text + "]", null);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Draw(position, null, image);
		}

		// True on the frame in which the host clicks the button with that text.
		public static bool Button(Rect position, string text)
		{
			Draw(position, "[" + text + "]", null);
			return World.current.click == text;
		}
	}

	public enum EventType { Repaint }

	// The GUI event that OnGUI handles: the frame sends OnGUI once, to repaint.
	public class Event
	{
		public EventType type = EventType.Repaint;

		public static Event current { get { return new Event(); } }
	}

	public static class Input
	{
		public static bool GetButton(string buttonName)
		{
			return GetAxis(buttonName) != 0;
		}

		public static float GetAxis(string axisName)
		{
			float value;
			World.current.input.TryGetValue(axisName, out value);
			return value;
		}
	}

	public static class Screen
	{
		public static int width { get { return 800; } }
		public static int height { get { return 600; } }
		public static bool lockCursor { get { return World.current.lockCursor; } set { World.current.lockCursor = value; } }
	}

	public static class Time
	{
		public static float deltaTime { get { return World.step; } }
		public static float time { get { return World.current.time; } }
	}

	public static class PlayerPrefs
	{
		public static string GetString(string key)
		{
			string value;
			return World.current.prefs.TryGetValue(key, out value) ? value : string.Empty;
		}

		public static void SetString(string key, string value)
		{
			World.current.prefs[key] = value;
		}
	}
}
