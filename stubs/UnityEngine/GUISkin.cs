// Stand-in for the Unity engine's GUISkin (the engine is not part of this project): styles by name, made plain the first time one is asked for.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GUISkin : Object
	{
		Dictionary<string, GUIStyle> _styles = new Dictionary<string, GUIStyle>();

		public GUIStyle GetStyle(string styleName)
		{
			if (!_styles.TryGetValue(styleName, out GUIStyle style))
			{
				style = new GUIStyle { name = styleName };
				_styles[styleName] = style;
			}
			return style;
		}
	}
}
