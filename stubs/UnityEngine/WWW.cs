// Stand-in of the game engine (UnityEngine): WWW fetches a URL with an HTTP GET over HttpClient,
// which honours the HTTP_PROXY setting.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {
	public class WWW {
		readonly string url;
		readonly Task download;
		byte[] bytes = new byte[0];

		public WWW(string url) {
			this.url = url;
			download = Download();
		}

		public bool isDone { get { return download.IsCompleted; } }

		/// <summary>Null on success.</summary>
		public string error { get; private set; }

		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		/// <summary>The texture takes the downloaded bytes and the URL as its name; nothing is decoded.</summary>
		public void LoadImageIntoTexture(Texture2D tex) {
			tex.data = bytes;
			tex.name = url;
		}

		async Task Download() {
			try {
				using (HttpClient client = new HttpClient()) {
					HttpResponseMessage response = await client.GetAsync(url);
					bytes = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode)
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) {
				error = e.Message;
			}
		}
	}
}
