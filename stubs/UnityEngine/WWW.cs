// Stand-in for UnityEngine.WWW and WWWForm (Unity 4): real HTTP GET/POST through one shared HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		/// <summary>
		/// Requests here fail after 30 seconds, setting error. Unity's WWW has no timeout of its
		/// own.
		/// </summary>
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		volatile bool done;
		string mError;
		byte[] mBytes = new byte[0];
		Dictionary<string, string> mHeaders = new Dictionary<string, string>();
		Texture2D mTexture;

		public WWW(string url) { Begin(new HttpRequestMessage(HttpMethod.Get, Redirect(url))); }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, Redirect(url));
			request.Content = new ByteArrayContent(postData ?? new byte[0]);
			request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			if (headers != null)
				foreach (KeyValuePair<string, string> h in headers)
					if (h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase)) {
						request.Content.Headers.Remove(h.Key);
						request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					} else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
			Begin(request);
		}

		// With Host.WebHost set, the request goes to that scheme and host instead, keeping path and query.
		static string Redirect(string url)
		{
			if (string.IsNullOrEmpty(Host.WebHost)) return url;
			Uri uri = new Uri(url);
			return Host.WebHost.TrimEnd('/') + uri.PathAndQuery;
		}

		void Begin(HttpRequestMessage request)
		{
			Task.Run(async () => {
				try {
					using (HttpResponseMessage response = await client.SendAsync(request)) {
						byte[] body = await response.Content.ReadAsByteArrayAsync();
						Dictionary<string, string> headers = new Dictionary<string, string>();
						headers["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
						foreach (var h in response.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
						foreach (var h in response.Content.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
						mBytes = body;
						mHeaders = headers;
						if (!response.IsSuccessStatusCode) mError = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				} catch (Exception e) {
					mError = e.GetBaseException().Message;
				}
				done = true;
			});
		}

		public bool isDone { get { return done; } }
		public string error { get { return done ? mError : null; } }
		public byte[] bytes { get { return done ? mBytes : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Dictionary<string, string> responseHeaders { get { return done ? mHeaders : new Dictionary<string, string>(); } }

		// Releases the request (the stand-in holds nothing native).
		public void Dispose() { }

		public Texture2D texture {
			get {
				if (mTexture != null) return mTexture;
				Texture2D t = new Texture2D(2, 2, TextureFormat.ARGB32, false);
				t.LoadImage(bytes);
				if (done) mTexture = t;
				return t;
			}
		}
	}

	public sealed class WWWForm
	{
		readonly StringBuilder fields = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (fields.Length > 0) fields.Append('&');
			fields.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
		}

		public byte[] data { get { return Encoding.ASCII.GetBytes(fields.ToString()); } }
	}
}
