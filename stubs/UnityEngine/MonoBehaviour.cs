// Stand-in for the Unity engine's MonoBehaviour (the engine is not part of this project): a script whose messages the player calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal const int AwakeMsg = 0, StartMsg = 1, UpdateMsg = 2, LateUpdateMsg = 3, OnGUIMsg = 4, OnDestroyMsg = 5, OnDisableMsg = 6;
		static readonly string[] Names = { "Awake", "Start", "Update", "LateUpdate", "OnGUI", "OnDestroy", "OnDisable" };
		static readonly Dictionary<Type, MethodInfo[]> Cache = new Dictionary<Type, MethodInfo[]>();

		internal MethodInfo[] messages;
		internal bool awoken;
		internal bool started;
		internal int guiDepth;

		public MonoBehaviour()
		{
			Type type = GetType();
			if (!Cache.TryGetValue(type, out messages))
			{
				messages = new MethodInfo[Names.Length];
				for (int i = 0; i < Names.Length; i++)
				{
					messages[i] = Find(type, Names[i]);
				}
				Cache[type] = messages;
			}
		}

		static MethodInfo Find(Type type, string name)
		{
			for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null)
				{
					return m;
				}
			}
			return null;
		}

		/// <summary>Calls a message if the script has it; a Start that is a coroutine starts as one.</summary>
		internal void Send(int message)
		{
			MethodInfo m = messages[message];
			if (m != null && Player.Call(this, m, null) is IEnumerator routine)
			{
				StartCoroutine(routine);
			}
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			Player.coroutines.Add(c);
			c.Step();
			return c;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)Find(GetType(), methodName).Invoke(this, null));
		}
	}
}
