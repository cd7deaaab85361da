// Stand-in for the Unity engine: WWW and WWWForm. http(s) requests go out for real, a form as a POST;
// the setting WWW_SERVER (e.g. http://127.0.0.1:8580) sends every one to that server with its path and
// query kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
		byte[] bytes;
		volatile bool done;
		public string url;
		public string error;
		public ThreadPriority threadPriority = ThreadPriority.Normal;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			Task.Run(async () =>
			{
				try
				{
					if (url.StartsWith("file://")) bytes = File.ReadAllBytes(url.Substring(7));
					else
					{
						string server = Environment.GetEnvironmentVariable("WWW_SERVER");
						string to = string.IsNullOrEmpty(server) ? url : server.TrimEnd('/') + new Uri(url).PathAndQuery;
						HttpResponseMessage r = form == null ? await client.GetAsync(to) : await client.PostAsync(to, new FormUrlEncodedContent(form.fields));
						bytes = await r.Content.ReadAsByteArrayAsync();
						if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
				catch (Exception e) { error = e.Message; }
				done = true;
			});
		}

		public bool isDone { get { return done; } }
		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }

		// A new texture of what was read; a PNG gives its size.
		public Texture2D texture
		{
			get
			{
				if (bytes == null) return null;
				bool png = bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
				return new Texture2D(png ? Be(16) : 8, png ? Be(20) : 8) { data = bytes, name = url };
			}
		}

		int Be(int i) { return bytes[i] << 24 | bytes[i + 1] << 16 | bytes[i + 2] << 8 | bytes[i + 3]; }

		public void Dispose() { bytes = null; }

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}

	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}
}
