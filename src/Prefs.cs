/*
 * Save writes the value under the key as JSON, fields included as well as properties; Load gives
 * default, null or zero, when the key is absent.
 */
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Keeps whole objects in PlayerPrefs as text.
/// </summary>
public static class Prefs
{
	private static JsonSerializerOptions _options = new JsonSerializerOptions { IncludeFields = true };

	public static void Save<T>(string key, T value)
	{
		PlayerPrefs.SetString(key, JsonSerializer.Serialize(value, _options));
	}

	public static T Load<T>(string key)
	{
		if (!PlayerPrefs.HasKey(key))
		{
			return default(T);
		}
		return JsonSerializer.Deserialize<T>(PlayerPrefs.GetString(key), _options);
	}
}
