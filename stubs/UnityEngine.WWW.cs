// Stand-in for the Unity engine's WWW: a real HTTP POST on a worker thread; a coroutine that yields it
// resumes when it is done; error is set when the request fails.
using System;
using System.Net;
using System.Threading;

namespace UnityEngine
{
	public class WWW
	{
		volatile bool done;
		string _text, _error;

		public WWW(string url, byte[] postData)
		{
			new Thread(() =>
			{
				try
				{
					using (var client = new WebClient())
						_text = System.Text.Encoding.UTF8.GetString(client.UploadData(url, "POST", postData));
				}
				catch (Exception e) { _error = e.Message; }
				done = true;
			}) { IsBackground = true }.Start();
		}

		public bool isDone { get { return done; } }
		public string text { get { return _text; } }
		public string error { get { return _error; } }
	}
}
