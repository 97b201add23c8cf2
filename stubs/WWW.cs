// Stand-in for Unity's WWW: reads file:// addresses and fetches http(s) ones. This device has no
// network: an http(s) address fails unless UNITY_WWW_REDIRECT ("prefix=replacement") points it at
// something on this machine, such as the cross-promotion replacement in stubs/promo/.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<byte[]> task;

		public WWW(string url)
		{
			var target = Redirect(url);
			if (target.StartsWith("file://"))
				try { task = Task.FromResult(System.IO.File.ReadAllBytes(new Uri(target).LocalPath)); }
				catch (Exception e) { task = Task.FromException<byte[]>(e); }
			else if (target != url || !url.StartsWith("http"))
				task = client.GetByteArrayAsync(target);
			else
				task = Task.FromException<byte[]>(new HttpRequestException("Cannot resolve destination host"));
		}

		static string Redirect(string url)
		{
			var setting = Environment.GetEnvironmentVariable("UNITY_WWW_REDIRECT");
			if (string.IsNullOrEmpty(setting) || !setting.Contains("=")) return url;
			var from = setting.Substring(0, setting.IndexOf('='));
			return url.StartsWith(from) ? setting.Substring(from.Length + 1) + url.Substring(from.Length) : url;
		}

		public bool isDone { get { return task.IsCompleted; } }
		public override bool keepWaiting { get { return !isDone; } }

		public byte[] bytes
		{
			get
			{
				return isDone && !task.IsFaulted ? task.Result : new byte[0];
			}
		}
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public string error { get { return isDone && task.IsFaulted ? task.Exception.GetBaseException().Message : null; } }

		/// <summary>Takes the image's size from its PNG header; the pixels are not kept.</summary>
		public void LoadImageIntoTexture(Texture2D tex)
		{
			var b = bytes;
			if (b.Length < 24) return;
			tex.width = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
			tex.height = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
		}

		public void Dispose() { }
	}
}
