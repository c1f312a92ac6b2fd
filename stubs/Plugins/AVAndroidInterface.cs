// Stand-in for the game's native Android bridge (in-app billing, achievements, alerts, store rating,
// OpenFeint, leaderboards). Billing answers unpaid: a purchase comes back failed to the scene's
// InAppPurchaseMenu, as the device would send it (by method name), unless a test's own call says to pay.
// The rest is logged.
using System.Collections;
using System.Reflection;
using UnityEngine;

public static class AVAndroidInterface
{
	static readonly string[] s_Products =
	{
		"1st_vinny_the_viking_5000coins", "1st_vinny_the_viking_20000coins", "1st_vinny_the_viking_30000coins",
		"1st_vinny_the_viking_100000coins", "1st_vinny_the_viking_250000coins", "1st_vinny_the_viking_1000000coins"
	};
	static string s_Requested;
	static bool s_TestPurchasesPay;

	// For tests only: makes the store answer paid.
	public static void SetTestPurchasesPay(bool pay) { s_TestPurchasesPay = pay; }

	public static bool CheckBillingSupported() { return true; }

	public static void RequestProduct(string sku)
	{
		Debug.Log("AVAndroidInterface: RequestProduct(" + sku + ")");
		s_Requested = sku;
	}

	// The store answers a moment later, to the handler of the product asked for.
	public static IEnumerator WaitOnPurchaseResult()
	{
		yield return new WaitForSeconds(0.5f);
		string sku = s_Requested;
		s_Requested = null;
		int product = System.Array.IndexOf(s_Products, sku);
		Debug.Log("AVAndroidInterface: WaitOnPurchaseResult() - " + sku + (s_TestPurchasesPay ? " paid" : " not paid"));
		foreach (MonoBehaviour script in Object.FindObjectsOfType(typeof(MonoBehaviour)))
		{
			if (script.GetType().Name != "InAppPurchaseMenu" || product < 0) continue;
			MethodInfo handler = script.GetType().GetMethod("PurchaseMoney" + (product + 1));
			if (handler != null) handler.Invoke(script, new object[] { s_TestPurchasesPay });
			break;
		}
	}

	// Nothing is pending on this device.
	public static void ProcessPurchaceQueue() { }

	public static void MakeAlert(string title, string message) { Debug.Log("AVAndroidInterface: MakeAlert(" + title + ", " + message + ")"); }
	public static void RateGame(string appName, string packageId) { Debug.Log("AVAndroidInterface: RateGame(" + appName + ", " + packageId + ")"); }
	public static void AwardAchievement(int id) { Debug.Log("AVAndroidInterface: AwardAchievement(" + id + ")"); }
	public static void OpenFeint() { Debug.Log("AVAndroidInterface: OpenFeint()"); }
	public static void SetTotalKillsLeaderboard(int kills) { Debug.Log("AVAndroidInterface: SetTotalKillsLeaderboard(" + kills + ")"); }
}
