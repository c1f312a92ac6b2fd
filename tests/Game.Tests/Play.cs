using System;
using System.IO;
using System.Reflection;
using Player;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	// The host as a user drives it: a scene, typed commands, and everything it printed.
	public sealed class Play : IDisposable
	{
		readonly StringWriter m_Out = new StringWriter();
		public readonly string Prefs;
		public Host Host;

		/// <summary>
		/// The game keeps its state in statics that outlive a play, so they are reset before each
		/// host starts.
		/// </summary>
		public Play(string scene, string prefs = null, int width = 960, int height = 640)
		{
			// A new start: no touch, quality, purchase, setting or achievement left over from the test before
			UpgradeManager.Manager = new UpgradeManager();
			SettingsData.SetBasicSetting(SettingsData.BasicSettings.Med);
			foreach (FieldInfo f in typeof(AVAchievementManager).GetFields(BindingFlags.Public | BindingFlags.Static))
				if (f.GetValue(null) is AVAchievementManager.Achievement a) a.gotInSession = false;
			// Put back to high by reflection, since a test may lower the device quality.
			typeof(QualityManager).GetField("m_DeviceQuality", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, QualityManager.HIGH);
			// A mouse still down or queued touches would otherwise be read as input by the next
			// scene.
			typeof(TouchInputManager).GetField("sm_MouseDown", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			((System.Collections.IList)typeof(TouchInputManager).GetField("sm_TouchBegins", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
			// Each play gets its own prefs file unless one is passed in, so plays sharing a file
			// see each other's saves.
			Prefs = prefs ?? Path.Combine(Path.GetTempPath(), "vinny-test-" + Guid.NewGuid().ToString("N") + ".txt");
			Host = new Host(m_Out, Prefs, 1, width, height);
			Host.Start(scene);
		}

		public string Output { get { return m_Out.ToString(); } }

		// Runs the commands and returns what they printed.
		public string Do(params string[] commands)
		{
			// Only what these commands print is returned; Output keeps everything.
			int from = m_Out.GetStringBuilder().Length;
			foreach (string c in commands) Host.Run(c);
			return m_Out.ToString().Substring(from);
		}

		/// <summary>
		/// The check lets a second dispose on a shared prefs file do nothing.
		/// </summary>
		public void Dispose() { if (File.Exists(Prefs)) File.Delete(Prefs); }
	}
}
