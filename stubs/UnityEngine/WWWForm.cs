// Stand-in for the Unity engine's WWWForm (the engine is not part of this project): the fields of a form post.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}
	}
}
