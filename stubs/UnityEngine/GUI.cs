// Stand-in for the Unity engine's GUI (the engine is not part of this project): immediate-mode controls that record what the Repaint pass draws and answer the mouse in the input pass.
using System.Globalization;

namespace UnityEngine
{
	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static GUISkin skin;
		public static Color color;
		public static bool enabled;
		public static Matrix4x4 matrix;

		internal static MonoBehaviour owner;
		internal static MonoBehaviour hotOwner;
		internal static int hotId;
		internal static Vector2 press;
		static Vector2 _offset;
		static int _control;
		static readonly GUISkin DefaultSkin = new GUISkin();

		public static int depth
		{
			get { return owner.guiDepth; }
			set { owner.guiDepth = value; }
		}

		/// <summary>Resets the GUI state before a behaviour's OnGUI, as the engine does.</summary>
		internal static void Begin(MonoBehaviour behaviour)
		{
			owner = behaviour;
			skin = DefaultSkin;
			color = Color.white;
			enabled = true;
			matrix = Matrix4x4.identity;
			_offset = Vector2.zero;
			_control = 0;
		}

		public static void Label(Rect position, string text)
		{
			Draw("Label", text, Place(position));
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Draw("Label", text, Place(position));
		}

		public static bool Button(Rect position, string text)
		{
			return Button(position, new GUIContent(text), null);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return Button(position, new GUIContent(text), style);
		}

		/// <summary>True when a press and its release both land inside while the GUI is enabled; empty text shows the image's or style's name, and a style other than the plain button is noted.</summary>
		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			Rect r = Place(position);
			string text = content.text;
			if (string.IsNullOrEmpty(text))
			{
				text = content.image != null ? content.image.name : style != null ? style.name : "";
			}
			Draw("Button", text, r, style == null || style.name == "Button" ? null : style.name);
			return Clicked(r);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Draw("Texture", image == null ? "" : image.name, Place(position));
		}

		public static bool Toggle(Rect position, bool value, string text)
		{
			Rect r = Place(position);
			Draw("Toggle", text + (value ? " (on)" : " (off)"), r);
			return Clicked(r) ? !value : value;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			return Slider(Place(position), value, leftValue, rightValue, true);
		}

		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue)
		{
			return Slider(Place(position), value, topValue, bottomValue, false);
		}

		/// <summary>Draws the window and calls its function with coordinates inside it.</summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Draw("Window", text, Place(clientRect));
			Vector2 saved = _offset;
			_offset = new Vector2(saved.x + clientRect.x, saved.y + clientRect.y);
			func(id);
			_offset = saved;
			return clientRect;
		}

		static float Slider(Rect r, float value, float start, float end, bool horizontal)
		{
			int id = ++_control;
			Event e = Event.current;
			Vector2 mouse = Mouse();
			if (e.type == EventType.MouseDown && !e.used && enabled && r.Contains(mouse))
			{
				e.used = true;
				hotOwner = owner;
				hotId = id;
			}
			if (e.type != EventType.Repaint && hotOwner == owner && hotId == id)
			{
				float t = horizontal ? (mouse.x - r.x) / r.width : (mouse.y - r.y) / r.height;
				value = start + Mathf.Clamp(t, 0, 1) * (end - start);
			}
			Draw("Slider", value.ToString("0.##", CultureInfo.InvariantCulture), r);
			return value;
		}

		static bool Clicked(Rect r)
		{
			++_control;
			Event e = Event.current;
			if (e.type == EventType.MouseUp && !e.used && enabled && r.Contains(Mouse()) && r.Contains(press))
			{
				e.used = true;
				return true;
			}
			return false;
		}

		static Vector2 Mouse()
		{
			return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		}

		static Rect Place(Rect r)
		{
			Vector3 min = matrix.MultiplyPoint3x4(new Vector3(r.x + _offset.x, r.y + _offset.y, 0));
			return new Rect(min.x, min.y, r.width * matrix.m00, r.height * matrix.m11);
		}

		static void Draw(string kind, string text, Rect r, string style = null)
		{
			if (Event.current.type == EventType.Repaint)
			{
				Player.Drawn.Add(new Drawn { Kind = kind, Text = text, Rect = r, Enabled = enabled, Depth = owner.guiDepth, Color = color, Style = style });
			}
		}
	}
}
