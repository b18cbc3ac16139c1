/*
 * Persists across scene loads, listens to Unity's log output and posts each error or exception,
 * with its stack trace and productId, as a form field to url. Posting is skipped with a warning
 * when the device reports no internet connection.
 */
using UnityEngine;
using System.Collections;

public class ExceptionLogger : MonoBehaviour 
{
	public string url;
	public string productId;
	
	private string log;
	private string trace;
	
	IEnumerator Start()
	{
		DontDestroyOnLoad(this.gameObject);
		// Waits five frames before registering the log callback.
		for (int i = 0; i < 5; ++i)
			yield return new WaitForEndOfFrame();

        Application.RegisterLogCallback(HandleLog);

	}

    void OnDisable()
    {
        // Unregisters so the log callback does not outlive this component.
        Application.RegisterLogCallback(null);
    }
	
	void Update () 
	{
	}
	
	void HandleLog(string logString, string stackTrace, LogType logType)
	{
		// Warnings are ignored, so the no-connection warning in LogEx does not loop back into
		// another post.
		if (logType == LogType.Exception || logType == LogType.Error)
		{
			log = logString;
			trace = stackTrace;
			LogEx(log, trace);
		}
	}

	// Send low-level information to exception log server
	void LogEx(string message, string stackTrace)
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			WWWForm form = new WWWForm();
			// The text reads productId, then the UTC date and time, then the message and stack
			// trace, ending with a dashed separator.
			string logData = string.Format("{4} - {0} {3}\nException : {1}\n {2}\n------\n", 
		                              System.DateTime.UtcNow.ToLongDateString(), 
		                              message, 
		                              stackTrace, 
		                              System.DateTime.UtcNow.ToLongTimeString(),
		                              productId);
			form.AddField("data", logData);
			
			StartCoroutine(_PostData(form));
		}
		else
		{
			Debug.LogWarning("Unable to post expection data, because there is no internet connection");
		}
	}
	
	IEnumerator _PostData(WWWForm form)
	{
		WWW www = new WWW(url, form);
		// Yielding waits until the request finishes; the response is not read.
		yield return www;
	}
}
