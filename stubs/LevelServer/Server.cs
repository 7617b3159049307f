// A stand-in of the game's level server, written from its callers (src/LevelClient.cs, src/CustomLevel.cs).
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace LevelServer {
	// submitLevel.php (form: id, name, data, creator) stores <id>.xml (the data) and <id>.txt (name and
	// creator) in the folder and answers "ok"; queryLevel.php (form: id) answers the stored data.
	public static class Server {
		public static HttpListener Start(int port, string folder) {
			Directory.CreateDirectory(folder);
			HttpListener l = new HttpListener();
			l.Prefixes.Add("http://127.0.0.1:" + port + "/");
			l.Start();
			Task.Run(async () => {
				while (l.IsListening) {
					HttpListenerContext ctx;
					try { ctx = await l.GetContextAsync(); } catch (Exception) { break; }
					try { Handle(ctx, folder); } catch (Exception e) { Console.WriteLine(e.Message); }
				}
			});
			return l;
		}

		static void Handle(HttpListenerContext ctx, string folder) {
			string body = "";
			using (StreamReader r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
			NameValueCollection form = HttpUtility.ParseQueryString(body);
			form.Add(HttpUtility.ParseQueryString(ctx.Request.Url.Query));
			string id = form["id"] ?? "";
			string path = Path.Combine(folder, id + ".xml");
			string service = ctx.Request.Url.AbsolutePath;
			service = service.Substring(service.LastIndexOf('/') + 1);
			int status = 200;
			string answer = "";
			if (id == "" || id.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || id.Contains("..")) {
				status = 400;
				answer = "bad id";
			} else if (service == "submitLevel.php") {
				File.WriteAllText(path, form["data"] ?? "");
				File.WriteAllLines(Path.Combine(folder, id + ".txt"), new string[] { form["name"] ?? "", form["creator"] ?? "" });
				Console.WriteLine("stored level " + id + " (" + form["name"] + " by " + form["creator"] + ")");
				answer = "ok";
			} else if (service == "queryLevel.php" && File.Exists(path)) {
				answer = File.ReadAllText(path);
			} else {
				status = 404;
			}
			byte[] bytes = Encoding.UTF8.GetBytes(answer);
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = "text/plain; charset=utf-8";
			ctx.Response.ContentLength64 = bytes.Length;
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}
	}

	static class Program {
		static void Main(string[] args) {
			string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("LEVEL_SERVER_PORT") ?? "8787";
			string folder = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("LEVEL_SERVER_DIR") ?? "stored-levels";
			Server.Start(int.Parse(port), folder);
			Console.WriteLine("level server on http://127.0.0.1:" + port + "/, levels in " + Path.GetFullPath(folder));
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
