// Stand-in for the Unity engine's WWW (the engine is not part of this project): posts a form with HttpClient; a coroutine yielding on it waits until it is done.
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		static readonly HttpClient Client = new HttpClient();
		Task _post;

		public WWW(string url, WWWForm form)
		{
			try
			{
				_post = Client.PostAsync(url, new FormUrlEncodedContent(form.fields));
			}
			catch (System.Exception e)
			{
				_post = Task.FromException(e);
			}
		}

		public bool isDone { get { return _post.IsCompleted; } }
	}
}
