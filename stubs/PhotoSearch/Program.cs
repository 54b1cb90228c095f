// Stands in for the photo search web service that fxScript loads stage backgrounds from: a small
// server on 127.0.0.1 that takes requests as an HTTP proxy does (absolute URLs on the request line),
// searches its own catalogue of blank placeholder photos and answers in the service's XML.
// Start: dotnet run --project stubs/PhotoSearch -- PORT; the game reaches it with HTTP_PROXY.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace PhotoSearch {
	public static class Server {
		/// <summary>id, owner, secret, server, farm, title.</summary>
		static readonly string[][] catalogue = {
			new[] { "7101", "ana", "f3a9c1", "4021", "5", "Romantic sunset at the lake" },
			new[] { "7102", "ben", "0be77d", "4021", "5", "Vintage radio on a shelf" },
			new[] { "7103", "ana", "9c41e2", "4022", "6", "Retro stereo with tape deck" },
			new[] { "7104", "cal", "d2f088", "4023", "6", "Stage lights in blue" },
			new[] { "7105", "cal", "51ab3e", "4023", "6", "Crystal cave" },
			new[] { "7106", "ben", "aa07f4", "4024", "7", "Crystal glass in the window" },
		};

		public static void Main(string[] args) {
			Console.WriteLine("Photo search listening on 127.0.0.1:" + Start(int.Parse(args[0])));
			Task.Delay(-1).Wait();
		}

		/// <summary>Listens on the port (0 for a free one) and returns the port.</summary>
		public static int Start(int port) {
			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Task.Run(async () => {
				while (true) {
					TcpClient client = await listener.AcceptTcpClientAsync();
					_ = Task.Run(() => Answer(client));
				}
			});
			return ((IPEndPoint)listener.LocalEndpoint).Port;
		}

		static void Answer(TcpClient client) {
			using (client) {
				NetworkStream stream = client.GetStream();
				StreamReader reader = new StreamReader(stream, Encoding.ASCII);
				string[] request = (reader.ReadLine() ?? "").Split(' ');
				while (!string.IsNullOrEmpty(reader.ReadLine())) { }
				(string status, string type, byte[] body) = Uri.TryCreate(request.ElementAtOrDefault(1), UriKind.Absolute, out Uri url)
					? Respond(url) : ("400 Bad Request", "text/plain", new byte[0]);
				byte[] head = Encoding.ASCII.GetBytes($"HTTP/1.1 {status}\r\nContent-Type: {type}\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n");
				stream.Write(head);
				stream.Write(body);
			}
		}

		static (string, string, byte[]) Respond(Uri url) {
			var query = HttpUtility.ParseQueryString(url.Query);
			if (url.AbsolutePath == "/services/rest/" && query["method"] == "flickr.photos.search")
				return ("200 OK", "text/xml", Encoding.UTF8.GetBytes(Search(query["text"] ?? "")));
			foreach (string[] photo in catalogue)
				if (url.AbsolutePath == $"/{photo[3]}/{photo[0]}_{photo[2]}.jpg")
					return ("200 OK", "image/x-portable-graymap", Image(photo));
			return ("404 Not Found", "text/plain", new byte[0]);
		}

		/// <summary>The photos whose titles hold every word of the text.</summary>
		static string Search(string text) {
			string[] words = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			string[][] found = catalogue.Where(photo => words.All(word => photo[5].Split(' ').Contains(word, StringComparer.OrdinalIgnoreCase))).ToArray();
			StringBuilder xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\" ?>\n<rsp stat=\"ok\">\n");
			xml.Append($"<photos page=\"1\" pages=\"1\" perpage=\"100\" total=\"{found.Length}\">\n");
			foreach (string[] photo in found)
				xml.Append($"\t<photo id=\"{photo[0]}\" owner=\"{photo[1]}\" secret=\"{photo[2]}\" server=\"{photo[3]}\" farm=\"{photo[4]}\" title=\"{SecurityElement.Escape(photo[5])}\" ispublic=\"1\" isfriend=\"0\" isfamily=\"0\" />\n");
			return xml.Append("</photos>\n</rsp>\n").ToString();
		}

		/// <summary>A blank placeholder: a white one-pixel greymap that names its photo.</summary>
		static byte[] Image(string[] photo) {
			return Encoding.ASCII.GetBytes($"P2\n# {photo[5]}\n1 1\n255\n255\n");
		}
	}
}
