// The stand-in engine's player loop (the engine is not part of this project): builds scenes, runs simulated frames, records the GUI and takes typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Player
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<(Object target, float time)> destroys = new List<(Object, float)>();
		internal static bool building;
		internal static bool makingPrefab;
		internal static bool quit;
		internal static int frame;
		static Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		static CultureInfo Invariant = CultureInfo.InvariantCulture;

		public static List<Drawn> Drawn { get; } = new List<Drawn>();

		public static bool HasQuit { get { return quit; } }

		public static void AddScene(string name, Action build)
		{
			_scenes[name] = build;
		}

		public static void Reset()
		{
			DestroyAll();
			objects.Clear();
			behaviours.Clear();
			pendingAwake.Clear();
			coroutines.Clear();
			destroys.Clear();
			Camera.all.Clear();
			BoxCollider.all.Clear();
			Drawn.Clear();
			frame = 0;
			quit = false;
			Time.levelLoadTime = 0;
			Input.held = Input.wasHeld = false;
			Input.mousePosition = Vector3.zero;
			GUI.hotOwner = null;
			Event.current = new Event { type = EventType.Repaint };
			Debug.callback = null;
			Application.pendingLevel = null;
			Application.loadedLevelName = null;
			PlayerPrefs.Forget();
		}

		public static void Start(string scene)
		{
			LoadNow(scene);
			Frame();
		}

		public static GameObject Prefab(string name)
		{
			makingPrefab = true;
			GameObject g = new GameObject(name);
			makingPrefab = false;
			return g;
		}

		/// <summary>One frame: Start, Update, coroutines, LateUpdate, OnGUI, end-of-frame coroutines, then destroys and a level load.</summary>
		public static void Frame()
		{
			// Each call is one simulated frame, and Time takes its clock from this count at 30
			// frames a second. Time therefore moves by exactly 1/30 s a frame whatever the machine
			// does, unlike the engine, whose frame times vary.
			frame++;
			MonoBehaviour[] live = behaviours.ToArray();
			foreach (MonoBehaviour b in live)
			{
				if (Runs(b) && !b.started)
				{
					b.started = true;
					b.Send(MonoBehaviour.StartMsg);
				}
			}
			Send(live, MonoBehaviour.UpdateMsg);
			StepCoroutines(false);
			Send(live, MonoBehaviour.LateUpdateMsg);
			RunGUI(live);
			StepCoroutines(true);
			Input.wasHeld = Input.held;
			for (int i = 0; i < destroys.Count; i++)
			{
				if (destroys[i].time <= Time.time + 0.0001f)
				{
					Object target = destroys[i].target;
					destroys.RemoveAt(i--);
					DestroyNow(target, true);
				}
			}
			Tidy();
			if (Application.pendingLevel != null)
			{
				LoadNow(Application.pendingLevel);
			}
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n && !quit; i++)
			{
				Frame();
			}
		}

		public static void Wait(float seconds)
		{
			Frames((int)Math.Ceiling(seconds * 30 - 0.001));
		}

		public static void Load(string scene)
		{
			Application.LoadLevel(scene);
			Frames(2);
		}

		/// <summary>Press for one frame, release the next, then one more frame; x and y in GUI coordinates.</summary>
		public static void Click(float x, float y)
		{
			Down(x, y);
			Up();
		}

		public static void Drag(float x1, float y1, float x2, float y2)
		{
			Down(x1, y1);
			Move(x2, y2);
			Up();
		}

		/// <summary>Presses at x, y and holds the button for a frame.</summary>
		public static void Down(float x, float y)
		{
			MoveMouse(x, y);
			Input.held = true;
			Frame();
		}

		/// <summary>Moves the pointer to x, y as a mouse does, at most 4 pixels a frame, then rests on it for a frame.</summary>
		public static void Move(float x, float y)
		{
			Vector2 from = new Vector2(Input.mousePosition.x, UnityEngine.Screen.height - Input.mousePosition.y);
			int steps = (int)Math.Ceiling(Vector2.Distance(from, new Vector2(x, y)) / 4);
			for (int i = 1; i <= steps; i++)
			{
				MoveMouse(from.x + (x - from.x) * i / steps, from.y + (y - from.y) * i / steps);
				Frame();
			}
			Frame();
		}

		/// <summary>Releases the button, then runs two frames.</summary>
		public static void Up()
		{
			Input.held = false;
			Frames(2);
		}

		public static bool Press(string text)
		{
			Drawn button = Drawn.Find(d => d.Kind == "Button" && d.Enabled && d.Text == text);
			if (button != null)
			{
				Click(button.Rect.x + button.Rect.width / 2, button.Rect.y + button.Rect.height / 2);
			}
			return button != null;
		}

		public static string Screen()
		{
			StringBuilder text = new StringBuilder();
			foreach (Drawn d in Drawn)
			{
				text.AppendFormat(Invariant, "{0} \"{1}\" {2:0.#},{3:0.#} {4:0.#}x{5:0.#}{6}{7}{8}\n", d.Kind, d.Text.Replace("\n", "\\n"), d.Rect.x, d.Rect.y, d.Rect.width, d.Rect.height, d.Enabled ? "" : " disabled",
					d.Color.Equals(Color.white) ? "" : string.Format(Invariant, " colour {0:0.##},{1:0.##},{2:0.##},{3:0.##}", d.Color.r, d.Color.g, d.Color.b, d.Color.a),
					d.Style == null ? "" : " style " + d.Style);
			}
			return text.ToString();
		}

		/// <summary>Scene objects (all when name is null) with world positions and, through the main camera, GUI positions.</summary>
		public static string Objects(string name)
		{
			StringBuilder text = new StringBuilder();
			Camera camera = Camera.main;
			foreach (GameObject g in objects)
			{
				if (!g.destroyed && (name == null || g.name == name))
				{
					Vector3 p = g.transform.position;
					text.AppendFormat(Invariant, "{0} {1:0.##},{2:0.##},{3:0.##}", g.name, p.x, p.y, p.z);
					if (camera != null)
					{
						Vector3 s = camera.WorldToScreenPoint(p);
						text.AppendFormat(Invariant, " screen {0:0.#},{1:0.#}", s.x, UnityEngine.Screen.height - s.y);
					}
					text.Append('\n');
				}
			}
			return text.ToString();
		}

		public static void Run(TextReader commands, TextWriter output)
		{
			string line;
			while (!quit && (line = commands.ReadLine()) != null)
			{
				string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0)
				{
					continue;
				}
				string rest = line.Trim().Substring(words[0].Length).Trim();
				try
				{
					switch (words[0])
					{
						case "wait": Wait(Number(words[1])); break;
						case "frames": Frames((int)Number(words[1])); break;
						case "screen": output.Write(Screen()); break;
						case "click": Click(Number(words[1]), Number(words[2])); break;
						case "drag": Drag(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4])); break;
						case "down": Down(Number(words[1]), Number(words[2])); break;
						case "move": Move(Number(words[1]), Number(words[2])); break;
						case "up": Up(); break;
						case "objects": output.Write(Objects(rest.Length > 0 ? rest : null)); break;
						case "load": Load(rest); break;
						case "quit": quit = true; break;
						case "press":
							if (!Press(rest))
							{
								output.WriteLine("error: no enabled button \"" + rest + "\"");
							}
							break;
						default: output.WriteLine("error: unknown command " + words[0]); break;
					}
				}
				catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
				{
					output.WriteLine("error: bad arguments: " + line);
				}
				output.Flush();
			}
			Close();
		}

		/// <summary>Ends the game as the engine does when it closes: every object is destroyed, the settings are written and posts under way are waited for.</summary>
		static void Close()
		{
			DestroyAll();
			PlayerPrefs.Save();
			WWW.WaitForPosts();
		}

		static void DestroyAll()
		{
			foreach (GameObject g in objects.ToArray())
			{
				if (!g.destroyed && g.transform.parent == null)
				{
					DestroyNow(g, true);
				}
			}
		}

		static float Number(string s)
		{
			return float.Parse(s, Invariant);
		}

		static void MoveMouse(float x, float y)
		{
			Input.mousePosition = new Vector3(x, UnityEngine.Screen.height - y, 0);
		}

		static bool Runs(MonoBehaviour b)
		{
			return !b.destroyed && b.enabled;
		}

		static void Send(MonoBehaviour[] live, int message)
		{
			foreach (MonoBehaviour b in live)
			{
				if (Runs(b) && b.started)
				{
					b.Send(message);
				}
			}
		}

		static void StepCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && !c.owner.destroyed && c.Ready(endOfFrame))
				{
					c.Step();
				}
			}
		}

		/// <summary>An input pass (top depth first) on frames the mouse is pressed, released or dragging a control, then the Repaint pass (bottom first).</summary>
		static void RunGUI(MonoBehaviour[] live)
		{
			List<MonoBehaviour> gui = live.Where(b => b.messages[MonoBehaviour.OnGUIMsg] != null && b.started).ToList();
			bool down = Input.GetMouseButtonDown(0), up = Input.GetMouseButtonUp(0);
			if (down)
			{
				GUI.press = new Vector2(Input.mousePosition.x, UnityEngine.Screen.height - Input.mousePosition.y);
			}
			if (down || up || Input.held && GUI.hotOwner != null)
			{
				// At most one input event (MouseDown, MouseUp or MouseDrag) and one Repaint reach
				// OnGUI in a frame, and no Layout event is sent ahead of either, unlike the
				// engine, which runs a Layout pass before each event.
				Event.current = new Event { type = down ? EventType.MouseDown : up ? EventType.MouseUp : EventType.MouseDrag };
				OnGUI(Enumerable.Reverse(gui).OrderBy(b => b.guiDepth));
			}
			if (!Input.held)
			{
				GUI.hotOwner = null;
			}
			Event.current = new Event { type = EventType.Repaint };
			Drawn.Clear();
			OnGUI(gui.OrderByDescending(b => b.guiDepth));
		}

		static void OnGUI(IEnumerable<MonoBehaviour> ordered)
		{
			foreach (MonoBehaviour b in ordered.ToList())
			{
				if (Runs(b))
				{
					GUI.Begin(b);
					b.Send(MonoBehaviour.OnGUIMsg);
				}
			}
		}

		internal static void Awake(MonoBehaviour b)
		{
			b.awoken = true;
			behaviours.Add(b);
			b.Send(MonoBehaviour.AwakeMsg);
		}

		internal static void AwakeAll(GameObject g)
		{
			List<MonoBehaviour> found = new List<MonoBehaviour>();
			g.Collect(found);
			foreach (MonoBehaviour b in found)
			{
				Awake(b);
			}
		}

		/// <summary>Calls a script's method; what it throws is logged, as the engine does, and play goes on.</summary>
		internal static object Call(object target, MethodInfo method, object[] args)
		{
			try
			{
				return method.Invoke(target, args);
			}
			catch (Exception e)
			{
				Debug.Exception(e is TargetInvocationException t ? t.InnerException : e);
				return null;
			}
		}

		/// <summary>Destroys now, calling OnDisable and OnDestroy; a GameObject takes its children and components with it.</summary>
		static void DestroyNow(Object target, bool top)
		{
			if (target == null)
			{
				return;
			}
			if (target is GameObject g)
			{
				foreach (Transform child in g.transform.children.ToArray())
				{
					DestroyNow(child.gameObject, false);
				}
				foreach (Component c in g.components.ToArray())
				{
					Remove(c);
				}
				if (top)
				{
					g.transform.Attach(null);
				}
			}
			else if (target is Component c && !(c is Transform))
			{
				Remove(c);
				c.gameObject.components.Remove(c);
			}
			target.destroyed = true;
		}

		static void Remove(Component c)
		{
			if (c is MonoBehaviour b && b.awoken)
			{
				if (b.enabled)
				{
					b.Send(MonoBehaviour.OnDisableMsg);
				}
				b.Send(MonoBehaviour.OnDestroyMsg);
			}
			c.destroyed = true;
		}

		static void Tidy()
		{
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			coroutines.RemoveAll(c => c.done || c.owner.destroyed);
		}

		/// <summary>Destroys what is not kept, builds the scene, then wakes what the builder made.</summary>
		static void LoadNow(string name)
		{
			Application.pendingLevel = null;
			foreach (GameObject g in objects.ToArray())
			{
				if (!g.destroyed && g.transform.parent == null && !g.kept)
				{
					DestroyNow(g, true);
				}
			}
			Tidy();
			if (!_scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("No scene named " + name);
				return;
			}
			building = true;
			try
			{
				build();
			}
			finally
			{
				building = false;
			}
			MonoBehaviour[] woken = pendingAwake.ToArray();
			pendingAwake.Clear();
			foreach (MonoBehaviour b in woken)
			{
				if (!b.gameObject.template && !b.destroyed)
				{
					Awake(b);
				}
			}
			Application.loadedLevelName = name;
			Time.levelLoadTime = Time.time;
		}
	}
}
