// Stand-in for the ad services (the banner ads behind AVAdvertInterface and the dynamic ad manager):
// nothing is shown, what was asked is logged.
using UnityEngine;

public static class AVAdvertInterface
{
	public enum AdvertPosition { BOTTOM_CENTRE }

	public static void HideAds() { Debug.Log("AVAdvertInterface: HideAds()"); }
	public static void ShowAds() { Debug.Log("AVAdvertInterface: ShowAds()"); }
	public static void ShowAds(AdvertPosition position) { Debug.Log("AVAdvertInterface: ShowAds(" + position + ")"); }
}

public class AVDynamicAdManager
{
	static readonly AVDynamicAdManager s_Instance = new AVDynamicAdManager();

	public static AVDynamicAdManager GetInstance() { return s_Instance; }

	public void InitializeAds(int zoneId) { Debug.Log("AVDynamicAdManager: InitializeAds(" + zoneId + ")"); }
	public void ShowAd() { Debug.Log("AVDynamicAdManager: ShowAd()"); }
	public void ShowAd(string placement) { Debug.Log("AVDynamicAdManager: ShowAd(" + placement + ")"); }
	public bool IsLoadingAds() { return false; }
}
