/*
 * Runs a download scene against a local Python asset server on a free port. Run starts the server,
 * waits for its first output line and points VINNY_ASSET_HOST at it. It plays the scene and
 * returns its log plus three more frames, then clears the variable and kills the server even on
 * failure.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Game.Tests
{
	// DownloadAssets and DownloadConstruct against the asset server stand-in (stubs/AssetServer), which each test starts and stops.
	public class DownloadTests
	{
		static string Run(string script, bool serve)
		{
			string root = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(root, "Games.sln"))) root = Path.GetDirectoryName(root);
			// Binding port 0 lets the OS pick a free port; the listener is stopped at once so the
			// server can take it.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Process server = null;
			if (serve)
			{
				server = Process.Start(new ProcessStartInfo("python3", Path.Combine(root, "stubs", "AssetServer", "serve.py") + " " + port) { RedirectStandardOutput = true });
				// Blocks until the server prints its first line, so the scene is not started
				// before the server is up.
				server.StandardOutput.ReadLine();
			}
			Environment.SetEnvironmentVariable("VINNY_ASSET_HOST", "127.0.0.1:" + port);
			try
			{
				using (Play play = new Play(script))
					return play.Output + play.Do("frames 3", "scene");
			}
			finally
			{
				Environment.SetEnvironmentVariable("VINNY_ASSET_HOST", null);
				if (server != null) { server.Kill(); server.WaitForExit(); }
			}
		}

		[Fact]
		public void DownloadAssetsLogsEveryAssetOfTheArtBundle()
		{
			string log = Run("DownloadAssets", true);
			foreach (string asset in new[] { "mainmenu_Logo", "button_LargeBlank", "controls_Money", "item_ThrowingAxe" })
				Assert.Contains("[Log] " + asset + "\n", log);
		}

		[Fact]
		public void DownloadConstructBuildsTheEnemyAtlasAndASpriteOfIt()
		{
			string log = Run("DownloadConstruct", true);
			Assert.Contains("Enemy spritesheet found", log);
			Assert.Contains("EnemySpriteSheet at", log);
			OTSpriteAtlasCocos2D atlas = OT.ContainerByName("EnemySpriteSheet") as OTSpriteAtlasCocos2D;
			Assert.Equal(83, atlas.frameCount);
		}
	}
}
