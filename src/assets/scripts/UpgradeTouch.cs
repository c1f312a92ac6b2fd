using System;
using UnityEngine;

public class UpgradeTouch : MonoBehaviour
{
	private ObjectTouchListener touchListener;
	public TextMesh priceTag;
	private UpgradeMenuScript upgradeMenu;
	
	public int UpgradeIndex;
	public UpgradeManager.Upgrade thisUpgrade;
	
	private OTSprite thisSprite;
	
	public ShopScript Parent;
	
	void Start()
	{
		// Subscribed here and removed in OnDestroy.
		touchListener = gameObject.AddComponent(typeof(ObjectTouchListener)) as ObjectTouchListener;
		touchListener.OnTouch += OnTouch;
		// UpgradeIndex must be a valid index into UpgradeManager.Manager.Upgrades.
		thisUpgrade = UpgradeManager.Manager.Upgrades[UpgradeIndex];
	}
	
	void Update () 
	{
	
	}
	
	void OnDestroy()
	{
		touchListener.OnTouch -= OnTouch;
	}
	
	
	void OnTouch(object sender, System.EventArgs e)
	{
		// A tap opens the parent shop's menu for this upgrade's index.
		Parent.OpenMenu(UpgradeIndex);
	}
	
	public void BuyUpgrade()
	{
		// Bought as the shop buys it: through its window for this upgrade, not one left open for another
		Parent.CloseMenu();
		Parent.OpenMenu(UpgradeIndex);
		Parent.BuyPress(this, EventArgs.Empty);
	}
}
