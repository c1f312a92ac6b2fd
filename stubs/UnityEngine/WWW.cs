// Stand-in for Unity's WWW and AssetBundle. WWW fetches its URL over HTTP in the background; a coroutine
// that yields it resumes once it is done. The host names of the URLs can be pointed at another server
// (Engine.HostMap, set by the host from VINNY_ASSET_HOST). A bundle is this stand-in's own plain format:
// a zip archive of asset files, read as Resources reads them (.png a Texture2D, .plist/.xml/.txt a TextAsset).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<byte[]> m_Fetch;
		AssetBundle m_Bundle;

		public WWW(string url)
		{
			Uri uri = new Uri(url);
			string host;
			if (Engine.HostMap.TryGetValue(uri.Host, out host)) uri = new Uri(uri.Scheme + "://" + host + uri.PathAndQuery);
			m_Fetch = s_Client.GetByteArrayAsync(uri);
		}

		public bool isDone { get { return m_Fetch.IsCompleted; } }

		// The player's frames run faster than the network: a coroutine waiting on the download holds its frame until it is done.
		internal bool WaitDone()
		{
			try { m_Fetch.Wait(); } catch (AggregateException) { }
			return true;
		}

		public string error
		{
			get { return m_Fetch.IsFaulted ? m_Fetch.Exception.GetBaseException().Message : null; }
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (!m_Fetch.IsCompleted) return null;
				if (m_Fetch.IsFaulted)
				{
					Debug.LogError("You are trying to load data from a www stream which had the following error when downloading.\n" + error);
					return null;
				}
				return m_Bundle ?? (m_Bundle = AssetBundle.Read(m_Fetch.Result));
			}
		}

		public void Dispose() { }
	}

	public class AssetBundle : Object
	{
		readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();

		internal static AssetBundle Read(byte[] data)
		{
			AssetBundle bundle = new AssetBundle();
			try
			{
				using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
					foreach (ZipArchiveEntry entry in zip.Entries.OrderBy(e => e.FullName, StringComparer.Ordinal))
					{
						if (entry.FullName.EndsWith("/")) continue;
						MemoryStream bytes = new MemoryStream();
						using (Stream s = entry.Open()) s.CopyTo(bytes);
						Object asset = Resources.FromBytes(Path.GetFileName(entry.FullName), bytes.ToArray());
						if (asset != null) bundle.m_Assets[asset.name] = asset;
					}
			}
			catch (InvalidDataException)
			{
				Debug.LogError("AssetBundle: the downloaded data is not an asset bundle");
				return null;
			}
			return bundle;
		}

		public bool Contains(string name) { return m_Assets.ContainsKey(name); }

		public Object Load(string name) { return Load(name, typeof(Object)); }

		public Object Load(string name, Type type)
		{
			Object asset;
			return m_Assets.TryGetValue(name, out asset) && type.IsInstanceOfType(asset) ? asset : null;
		}

		public Object[] LoadAll() { return m_Assets.Values.ToArray(); }
	}
}
