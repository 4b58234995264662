// Stand-in for UnityEngine.WWW: a real HTTP GET; UNITY_WWW_SERVER replaces scheme, host and port.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		readonly Task request;
		volatile bool finished;
		string failure;
		byte[] body = new byte[0];
		Texture2D texture;

		public WWW(string url)
		{
			this.url = url;
			request = Fetch(Target(url));
		}

		public string url { get; private set; }

		static string Target(string url)
		{
			string server = Environment.GetEnvironmentVariable("UNITY_WWW_SERVER");
			Uri u;
			if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out u))
				return url;
			return server.TrimEnd('/') + u.PathAndQuery;
		}

		async Task Fetch(string target)
		{
			try
			{
				using (HttpResponseMessage resp = await client.GetAsync(target))
				{
					body = await resp.Content.ReadAsByteArrayAsync();
					if (!resp.IsSuccessStatusCode)
						failure = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
			finally
			{
				finished = true;
			}
		}

		public bool isDone
		{
			get
			{
				if (!Player.Paced && !finished)
					request.Wait(TimeSpan.FromSeconds(10));
				return finished;
			}
		}

		public float progress
		{
			get { return isDone ? 1f : 0f; }
		}

		public string error
		{
			get { return isDone ? failure : null; }
		}

		public byte[] bytes
		{
			get { return isDone ? body : new byte[0]; }
		}

		public string text
		{
			get
			{
				byte[] b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}

		public Texture2D textureNonReadable
		{
			get
			{
				if (texture != null || !isDone)
					return texture ?? new Texture2D(2, 2);
				texture = new Texture2D(2, 2);
				texture.LoadImage(body);
				return texture;
			}
		}

		// Lets go of the downloaded body, as the engine frees its native buffers.
		public void Dispose()
		{
			body = new byte[0];
		}

		public static string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s);
		}
	}
}
