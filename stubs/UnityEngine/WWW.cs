// Stand-in for the Unity engine: WWW downloads (http in the background, files at once) and WWWForm.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly string url;
		volatile bool done;
		byte[] data;
		string failure;

		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, WWWForm form) : this(url, form.Encode()) { }

		public WWW(string url, byte[] postData)
		{
			this.url = url;
			// A jar:file URL is read from disk, with the part after '!' treated as a folder under
			// the archive path. Unity reads that entry inside the archive.
			if (url.StartsWith("jar:file://"))
			{
				int bang = url.IndexOf('!');
				ReadFile(bang < 0 ? url.Substring(11) : Path.Combine(url.Substring(11, bang - 11), url.Substring(bang + 1).TrimStart('/')));
			}
			else if (url.StartsWith("file://")) ReadFile(url.Substring(7));
			else if (url.StartsWith("http://") || url.StartsWith("https://")) Task.Run(() => Fetch(postData));
			else
			{
				failure = "Unsupported URL: " + url;
				done = true;
			}
		}

		public bool isDone { get { return done; } }
		public string error { get { return done ? failure : null; } }
		public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }

		public string text
		{
			get
			{
				byte[] b = bytes;
				int bom = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, bom, b.Length - bom);
			}
		}

		/// <summary>
		/// Does nothing. In Unity, Dispose aborts a running download.
		/// </summary>
		public void Dispose() { }

		void ReadFile(string path)
		{
			try { data = File.ReadAllBytes(path); }
			catch (Exception e) { failure = "Couldn't open file " + path + ": " + e.Message; }
			done = true;
		}

		async Task Fetch(byte[] postData)
		{
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
				}
				using (HttpResponseMessage response = await client.SendAsync(request))
				{
					data = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) { failure = e.Message; }
			done = true;
		}
	}

	public class WWWForm
	{
		readonly List<string> fields = new List<string>();

		public void AddField(string fieldName, string value) { fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(CultureInfo.InvariantCulture)); }

		internal byte[] Encode() { return Encoding.UTF8.GetBytes(string.Join("&", fields)); }
	}
}
