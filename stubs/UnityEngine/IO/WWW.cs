// Stand-in for the Unity engine: WWW and WWWForm (real HTTP through HttpClient; GAME_SERVER redirects the game's hosts).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		/// <summary>
		/// Requests give up after 30 seconds, with the exception's message as the error; Unity's
		/// WWW sets no such limit.
		/// </summary>
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task<(byte[] body, string error)> task;

		public WWW(string url) { task = Send(url, null); }
		public WWW(string url, WWWForm form) { task = Send(url, form); }

		static async Task<(byte[], string)> Send(string url, WWWForm form)
		{
			try
			{
				string server = Environment.GetEnvironmentVariable("GAME_SERVER");
				if (!string.IsNullOrEmpty(server))
				{
					int i = url.IndexOf("://");
					// With GAME_SERVER set, an http or https URL drops its scheme, and the rest,
					// host included, is appended to that server after one slash.
					if (i > 0 && url.StartsWith("http")) url = server.TrimEnd('/') + "/" + url.Substring(i + 3);
				}
				var req = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (form != null)
				{
					req.Content = new ByteArrayContent(form.data);
					req.Content.Headers.TryAddWithoutValidation("Content-Type", form.contentType);
				}
				using var res = await client.SendAsync(req).ConfigureAwait(false);
				byte[] body = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				return (body, res.IsSuccessStatusCode ? null : (int)res.StatusCode + " " + res.ReasonPhrase);
			}
			catch (Exception e)
			{
				return (new byte[0], (e.InnerException ?? e).Message);
			}
		}

		// The frame waits for the answer, so a coroutine resumes the frame after its request ends, whatever the frame pace.
		public override bool keepWaiting { get { task.Wait(); return false; } }
		public string error => task.IsCompleted ? task.Result.error : null;
		public byte[] bytes => task.IsCompleted ? task.Result.body : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
		public Texture2D texture
		{
			get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; }
		}
	}

	public class WWWForm
	{
		readonly List<(string name, byte[] value, string fileName, string mimeType)> parts = new List<(string, byte[], string, string)>();
		bool binary;
		readonly string boundary = "unity-" + Guid.NewGuid().ToString("N");

		public void AddField(string fieldName, string value)
		{
			parts.Add((fieldName, Encoding.UTF8.GetBytes(value ?? ""), null, null));
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
		{
			binary = true;
			parts.Add((fieldName, contents, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
		}

		internal string contentType => binary ? "multipart/form-data; boundary=" + boundary : "application/x-www-form-urlencoded";

		internal byte[] data
		{
			get
			{
				var s = new MemoryStream();
				void W(string t) { byte[] b = Encoding.UTF8.GetBytes(t); s.Write(b, 0, b.Length); }
				foreach (var p in parts)
				{
					if (!binary) { W((s.Length > 0 ? "&" : "") + Uri.EscapeDataString(p.name) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(p.value))); continue; }
					W("--" + boundary + "\r\nContent-Type: " + (p.mimeType ?? "text/plain; charset=\"utf-8\"") + "\r\nContent-Disposition: form-data; name=\"" + p.name + "\""
						+ (p.fileName != null ? "; filename=\"" + p.fileName + "\"" : "") + "\r\n\r\n");
					s.Write(p.value, 0, p.value.Length);
					W("\r\n");
				}
				if (binary) W("--" + boundary + "--\r\n");
				return s.ToArray();
			}
		}
	}
}
