// Stand-in for the Unity engine's WWW (the engine is not part of this project): posts a form with HttpClient; a coroutine yielding on it waits until it is done.
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		static readonly HttpClient Client = new HttpClient();
		static readonly List<Task> Posts = new List<Task>();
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
			Posts.Add(_post);
		}

		public bool isDone { get { return _post.IsCompleted; } }

		/// <summary>Gives the posts still under way up to 5 seconds to be delivered before the program ends.</summary>
		internal static void WaitForPosts()
		{
			Posts.RemoveAll(p => p.IsCompleted);
			try
			{
				Task.WaitAll(Posts.ToArray(), 5000);
			}
			catch (System.AggregateException)
			{
			}
		}
	}
}
