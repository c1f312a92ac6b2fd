using UnityEngine;

/// <summary>
/// The device's effects quality: 0 low, 1 medium (dig holes, weapon blur), 2 high (particles, gibs).
/// A choice made on the menu's quality page is kept in the prefs and stands over the detected one.
/// </summary>
public static class QualityManager
{
	public enum QualityType
	{
		LOW = 0,
		MEDIUM = 1,
		HIGH = 2,
	}

	public const int MEDIUM = (int)QualityType.MEDIUM;
	public const int HIGH = (int)QualityType.HIGH;

	const string QualityKey = "DeviceQuality";
	static int m_DeviceQuality = HIGH;

	public static void DetectDeviceQuality()
	{
		// A choice saved from the menu always wins over screen-width detection, so a player who
		// picked a level keeps it whatever the resolution.
		if (PlayerPrefs.HasKey(QualityKey))
		{
			m_DeviceQuality = PlayerPrefs.GetInt(QualityKey);
		}
		else if (Screen.width >= 960)
		{
			m_DeviceQuality = HIGH;
		}
		else if (Screen.width >= 480)
		{
			m_DeviceQuality = MEDIUM;
		}
		else
		{
			m_DeviceQuality = (int)QualityType.LOW;
		}
	}

	public static void SetDeviceQuality(QualityType quality)
	{
		m_DeviceQuality = (int)quality;
		PlayerPrefs.SetInt(QualityKey, m_DeviceQuality);
	}

	public static int GetDeviceQuality()
	{
		return m_DeviceQuality;
	}

	/// <summary>
	/// Levels are ordered, so a device at a higher level passes every check for a lower one.
	/// </summary>
	public static bool CanUse(int level)
	{
		return m_DeviceQuality >= level;
	}

	public static bool CanUse(DeviceQuality.Platform platform)
	{
		return m_DeviceQuality >= (int)platform;
	}
}

public static class DeviceQuality
{
	/// <summary>
	/// Each value equals the matching QualityType value, so casting a Platform to int compares
	/// directly with the stored quality.
	/// </summary>
	public enum Platform
	{
		Low = (int)QualityManager.QualityType.LOW,
		Medium = (int)QualityManager.QualityType.MEDIUM,
		HigherThanMedium = (int)QualityManager.QualityType.HIGH,
	}
}
