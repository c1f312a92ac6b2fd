/*
 * Loads saved data. On first launch it detects quality, resets story progress with base plus
 * bought lives and berserks and full health, marks the game opened, saves and starts the first
 * level; otherwise it opens the main menu.
 */
using UnityEngine;

public class PreloaderScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		PlayerData.LoadData();

		if(PlayerData.FirstTimeOpen == 0)
		{
			QualityManager.DetectDeviceQuality();
			
			PlayerData.StoryLevel = 0;
			PlayerData.ShopReturnFlag = false;
			PlayerData.StoryMode = true;
			
			PlayerData.StoryHardMode = false;
			PlayerData.StoryLives = PlayerData.LivesBaseNum + PlayerData.LivesBought;
			PlayerData.StoryBeserks = PlayerData.BeserksBaseNum + PlayerData.BeserksBought;
			PlayerData.StoryHealth = PlayerData.GetMaxHealth();
			
			PlayerData.FirstTimeOpen = 1;
			
			PlayerData.SaveData();
			
			Application.LoadLevel("IceLevelA");
		}
		else
		{
			//go to main menu
			Application.LoadLevel("mainMenu");
		}
	}
}
