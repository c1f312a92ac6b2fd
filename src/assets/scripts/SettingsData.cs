/// <summary>
/// The graphics settings: a basic level sets the presets, which can then be changed one by one.
/// </summary>
public static class SettingsData
{
	public enum BasicSettings
	{
		Low,
		Med,
		High,
		Custom,
	}

	public static BasicSettings CurrentBasicSetting = BasicSettings.Med;
	public static BasicSettings PersistantBodies = BasicSettings.Med;
	public static bool m_SpawningParticles = true;

	public static void SetBasicSetting(BasicSettings setting)
	{
		CurrentBasicSetting = setting;
		PersistantBodies = setting;
		m_SpawningParticles = setting != BasicSettings.Low;
	}
}
