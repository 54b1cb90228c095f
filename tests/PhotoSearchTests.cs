/*
 * Starts PhotoSearch.Server once for the class and, around each test, makes it HttpClient's
 * default proxy and captures console output, so the game's image search for the nature background
 * goes through it. The tests wait in real time and check the loaded photo and the retry logged
 * after an empty search.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The game fetches its backgrounds through the replacement, set as the process's HTTP proxy.</summary>
public class PhotoSearchTests : IDisposable {
	static readonly string proxy = "http://127.0.0.1:" + PhotoSearch.Server.Start(0);
	readonly IWebProxy standardProxy = HttpClient.DefaultProxy;
	readonly TextWriter console = Console.Out;
	readonly StringWriter log = new StringWriter();

	/// <summary>
	/// xUnit builds a new instance for each test, so the constructor and Dispose set and restore
	/// the proxy and console around every test.
	/// </summary>
	public PhotoSearchTests() {
		HttpClient.DefaultProxy = new WebProxy(proxy);
		Console.SetOut(log);
	}

	public void Dispose() {
		Console.SetOut(console);
		HttpClient.DefaultProxy = standardProxy;
	}

	[Fact]
	public void AFoundPhotoIsLoadedIntoTheNatureBackground() {
		Play.Level(3);
		Texture2D nature = Play.Get<fxScript>("fx").natureBackground;
		// Waiting in real time gives the HTTP tasks time to finish; the texture's name becomes the
		// URL once LoadImageIntoTexture has run.
		Assert.True(Play.Until(() => nature.name.StartsWith("http://"), 60, true));
		Assert.Matches(new Regex(@"^http://farm\d+\.staticflickr\.com/\d+/\d+_[0-9a-f]+\.jpg$"), nature.name);
		using (HttpClient client = new HttpClient())
			Assert.Equal(client.GetByteArrayAsync(nature.name).Result, nature.data);
		Assert.StartsWith("P2\n", Encoding.ASCII.GetString(nature.data));
	}

	[Fact]
	public void ASearchThatFindsNothingIsFollowedByANewSearch() {
		bool retried = false;
		// One load may not produce an empty search, so up to 30 fresh loads are tried, each
		// watched for 1.1 seconds.
		for (int attempt = 0; attempt < 30 && !retried; attempt++) {
			log.GetStringBuilder().Clear();
			Play.Level(3);
			retried = Play.Until(() => log.ToString().Contains("No search results. Retrying ..."), 1.1, true);
		}
		Assert.True(retried);
		string[] lines = log.ToString().Split('\n');
		int retry = Array.FindIndex(lines, line => line.StartsWith("No search results"));
		// The retry line follows the search term line, and at least two received results are
		// logged afterwards.
		Assert.StartsWith("Image search term: ", lines[retry - 1]);
		Assert.True(Play.Until(() => Regex.Matches(log.ToString(), "Received image result").Count >= 2, 1.1, true));
	}
}
