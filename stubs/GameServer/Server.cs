// Stand-in for every game server the scripts call (shared/endpoints.md): one loopback HTTP server that answers
// http://HOST/PATH at /HOST/PATH, keeps what it receives in its folder and answers from it.
// Folder layout (paths relative to the folder; GET of an absent file -> 404):
//   quests/{day}.json            E1  GET  /quest-server.example/getquest/{day}
//   counters/{id, %-escaped}     E2  GET  /quest-server.example/getcounter/{id} -> count (0 when absent)
//                                E3  POST /quest-server.example/messagereceiver/ key={id} -> count + 1
//                                E10 POST /www.clay-studio.example/counters/raise/counter/{id}/key/{key} -> count + 1
//   pots/{user}/{pot}.xml        E9  POST /www.gallery-host.example/user/add-pot: potdata; {user} = facebook_id,
//   pots/{user}/{user}-{pot}-256.jpg     pot (the PNG); {pot} = 1 + the highest numeric pot id in pots/; reply "{user}/{pot}"
//                                E4/E5/E6/E11/E12 GET /{any host}/public/pots/{rest} -> pots/{rest}
//   data2/{GUID}.jpg             E8  POST /www.gallery-host.example/uploads/upload2.php fileUpload (file name GUID)
//                                    GET  /media.studio.example/data2/{GUID}.jpg
//   mail/{yyyyMMdd}/{GUID}       E0  POST /www.ceramics-app.example/PotteryCodersStuff/uploadLite.php mypath, fileUpload
//                                    GET  /www.ceramics-app.example/PotteryCodersStuff/{yyyyMMdd}/{GUID}
//   news/picture.png, news/version.txt, news/link.txt   E7 GET /news.example/{file} (query ignored)
//   print/{n}/design.mtl|obj|png E13 POST /www.print-upload.example/shop/upload.php Material, Obiekt, Tekstura -> price JSON
//                                E14 GET  /www.print-upload.example/shop/price/{n}?scale=S -> price JSON:
//                                    {"body":{"id":n,"price":{"total_cost_raw":P},"currency":"EUR"}},
//                                    P = 5 + 0.02 * volume of the OBJ's bounding box * S^3
//   refunds.txt                  E16 POST /game-server.example/set_refund data={"uid","refund_data"} -> appends "uid<TAB>refund_data", "ok"
//                                    POST /game-server.example/test_refund data={"uid"} -> "TRUE" when that uid has a line
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;

namespace GameServer
{
	public sealed class Server
	{
		public int Port { get; private set; }
		public string Url => "http://127.0.0.1:" + Port;
		public string Folder { get; private set; }
		HttpListener listener;

		public static void Main(string[] args)
		{
			var s = Start(args.Length > 0 ? int.Parse(args[0]) : 5080, args.Length > 1 ? args[1] : "server-data");
			Console.WriteLine(s.Url + " serving " + s.Folder);
			Thread.Sleep(Timeout.Infinite);
		}

		public static Server Start(int port, string folder)
		{
			var s = new Server { Folder = Path.GetFullPath(folder) };
			Directory.CreateDirectory(s.Folder);
			for (int tries = 0; ; tries++)
			{
				s.Port = port;
				if (port == 0) { var t = new TcpListener(IPAddress.Loopback, 0); t.Start(); s.Port = ((IPEndPoint)t.LocalEndpoint).Port; t.Stop(); }
				s.listener = new HttpListener();
				s.listener.Prefixes.Add(s.Url + "/");
				try { s.listener.Start(); break; }
				catch (HttpListenerException) when (port == 0 && tries < 10) { }
			}
			new Thread(s.Loop) { IsBackground = true }.Start();
			return s;
		}

		public void Stop() => listener.Close();

		void Loop()
		{
			while (true)
			{
				HttpListenerContext c;
				try { c = listener.GetContext(); } catch { return; }
				int code = 200; byte[] reply;
				try { reply = Handle(c.Request, ref code); }
				catch (Exception e) { code = 500; reply = Encoding.UTF8.GetBytes(e.Message); }
				if (reply == null) { code = 404; reply = Encoding.UTF8.GetBytes("not found"); }
				try
				{
					c.Response.StatusCode = code;
					c.Response.ContentType = reply.Length > 1 && reply[0] == 0x89 ? "image/png" : reply.Length > 1 && reply[0] == 0xFF ? "image/jpeg" : "text/plain; charset=utf-8";
					c.Response.ContentLength64 = reply.Length;
					c.Response.OutputStream.Write(reply, 0, reply.Length);
					c.Response.Close();
				}
				catch (Exception) { }
			}
		}

		byte[] Handle(HttpListenerRequest rq, ref int code)
		{
			string path = Uri.UnescapeDataString(rq.Url.AbsolutePath);
			string[] seg = path.Trim('/').Split('/');
			string host = seg[0], rest = string.Join("/", seg.Skip(1));
			var form = rq.HttpMethod == "POST" ? Form(rq) : new Dictionary<string, (string file, byte[] data)>();
			string F(string name) => form.TryGetValue(name, out var v) ? Encoding.UTF8.GetString(v.data) : null;
			Match m;
			if (rq.HttpMethod == "GET")
			{
				if ((m = Regex.Match(rest, "^getquest/(\\d+)$")).Success) return Read("quests", m.Groups[1].Value + ".json");
				if (rest.StartsWith("getcounter/")) return Text(Count(rest.Substring(11), 0));
				if ((m = Regex.Match(rest, "^(?:.*/)?public/pots/(.+)$")).Success) return Read("pots", m.Groups[1].Value);
				if (rest.StartsWith("data2/")) return Read("data2", rest.Substring(6));
				if (rest.StartsWith("PotteryCodersStuff/")) return Read("mail", rest.Substring(19));
				if (host == "news.example") return Read("news", rest);
				if ((m = Regex.Match(rest, "^shop/price/(\\d+)$")).Success) return Price(m.Groups[1].Value, rq.QueryString["scale"]);
				return null;
			}
			if (rest == "messagereceiver" || rest == "messagereceiver/") return Text(Count(F("key"), 1));
			if ((m = Regex.Match(rest, "^counters/raise/counter/([^/]+)/key/")).Success) return Text(Count(m.Groups[1].Value, 1));
			if (rest == "uploads/upload2.php")
			{
				var f = form["fileUpload"];
				Save(f.data, "data2", f.file + ".jpg");
				return Text("data2/" + f.file + ".jpg");
			}
			if (rest == "PotteryCodersStuff/uploadLite.php")
			{
				var f = form["fileUpload"];
				Save(f.data, "mail", F("mypath"), f.file);
				return Text(F("mypath") + "/" + f.file);
			}
			if (rest == "user/add-pot")
			{
				string user = F("facebook_id"), pots = Dir("pots");
				int pot = Directory.GetFiles(pots, "*.xml", SearchOption.AllDirectories)
					.Select(p => int.TryParse(Path.GetFileNameWithoutExtension(p), out int n) ? n : 0).DefaultIfEmpty(0).Max() + 1;
				Save(form["potdata"].data, "pots", user, pot + ".xml");
				Save(form["pot"].data, "pots", user, user + "-" + pot + "-256.jpg");
				return Text(user + "/" + pot);
			}
			if (rest == "shop/upload.php")
			{
				string n = (Directory.GetDirectories(Dir("print")).Length + 1).ToString();
				foreach (var k in new[] { "Material", "Obiekt", "Tekstura" }) Save(form[k].data, "print", n, form[k].file);
				return Price(n, null);
			}
			if (rest == "set_refund")
			{
				var d = JsonDocument.Parse(F("data")).RootElement;
				File.AppendAllText(Path.Combine(Folder, "refunds.txt"), d.GetProperty("uid") + "\t" + d.GetProperty("refund_data") + "\n");
				return Text("ok");
			}
			if (rest == "test_refund")
			{
				string uid = JsonDocument.Parse(F("data")).RootElement.GetProperty("uid").ToString(), file = Path.Combine(Folder, "refunds.txt");
				return Text(File.Exists(file) && File.ReadLines(file).Any(l => l.Split('\t')[0] == uid) ? "TRUE" : "FALSE");
			}
			return null;
		}

		byte[] Price(string n, string scale)
		{
			string obj = Path.Combine(Folder, "print", n, "design.obj");
			if (!File.Exists(obj)) return null;
			var min = new double[] { double.MaxValue, double.MaxValue, double.MaxValue };
			var max = new double[] { double.MinValue, double.MinValue, double.MinValue };
			foreach (var l in File.ReadLines(obj).Where(l => l.StartsWith("v ")))
			{
				var v = l.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				for (int i = 0; i < 3; i++) { double x = double.Parse(v[i + 1], CultureInfo.InvariantCulture); min[i] = Math.Min(min[i], x); max[i] = Math.Max(max[i], x); }
			}
			double s = scale == null ? 1 : double.Parse(scale, CultureInfo.InvariantCulture), vol = 1;
			for (int i = 0; i < 3; i++) vol *= max[i] > min[i] ? (max[i] - min[i]) * s : 0;
			double price = Math.Round(5 + 0.02 * vol, 2);
			return Text("{\"body\":{\"id\":" + n + ",\"price\":{\"total_cost_raw\":" + price.ToString(CultureInfo.InvariantCulture) + "},\"currency\":\"EUR\"}}");
		}

		int Count(string id, int add)
		{
			string f = Path.Combine(Dir("counters"), Uri.EscapeDataString(id));
			int n = File.Exists(f) ? int.Parse(File.ReadAllText(f)) : 0;
			if (add != 0) File.WriteAllText(f, (n += add).ToString());
			return n;
		}

		string Dir(string name) => Directory.CreateDirectory(Path.Combine(Folder, name)).FullName;
		byte[] Read(params string[] p) { string f = Path.Combine(Folder, Path.Combine(p)); return File.Exists(f) ? File.ReadAllBytes(f) : null; }
		void Save(byte[] data, params string[] p) { string f = Path.Combine(Folder, Path.Combine(p)); Directory.CreateDirectory(Path.GetDirectoryName(f)); File.WriteAllBytes(f, data); }
		static byte[] Text(object o) => Encoding.UTF8.GetBytes(o.ToString());

		// Fields of an urlencoded or multipart body: name -> (file name or null, bytes).
		static Dictionary<string, (string file, byte[] data)> Form(HttpListenerRequest rq)
		{
			var ms = new MemoryStream(); rq.InputStream.CopyTo(ms);
			byte[] body = ms.ToArray();
			var f = new Dictionary<string, (string, byte[])>();
			var b = Regex.Match(rq.ContentType ?? "", "boundary=\"?([^\";]+)");
			if (!b.Success)
			{
				foreach (var kv in Encoding.UTF8.GetString(body).Split('&', StringSplitOptions.RemoveEmptyEntries))
				{
					var p = kv.Split('=', 2).Select(x => Uri.UnescapeDataString(x.Replace('+', ' '))).ToArray();
					f[p[0]] = (null, Encoding.UTF8.GetBytes(p.Length > 1 ? p[1] : ""));
				}
				return f;
			}
			byte[] delim = Encoding.ASCII.GetBytes("--" + b.Groups[1].Value), crlf2 = Encoding.ASCII.GetBytes("\r\n\r\n");
			for (int i = Find(body, delim, 0); i >= 0;)
			{
				int start = i + delim.Length, next = Find(body, delim, start), h = Find(body, crlf2, start);
				if (next < 0 || h < 0 || h > next) break;
				string head = Encoding.UTF8.GetString(body, start, h - start);
				var file = Regex.Match(head, "filename=\"?([^\";\r\n]*)");
				f[Regex.Match(head, "\\bname=\"?([^\";\r\n]*)").Groups[1].Value] = (file.Success ? file.Groups[1].Value : null, body[(h + 4)..(next - 2)]);
				i = next;
			}
			return f;
		}

		static int Find(byte[] a, byte[] pat, int from) { int i = a.AsSpan(from).IndexOf(pat); return i < 0 ? -1 : from + i; }
	}
}
