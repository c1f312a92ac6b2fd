/*
 * Keeps GUI controls under one parent object created in Awake and moves that parent to the OT
 * view's position every frame, so the controls follow the view. The Create methods build a sprite,
 * attach the control component and register it through AddControl.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIManager : MonoBehaviour
{
	
	private GameObject GuiControlsParent = null;
	
	private List<GUIControl> m_GUIControls = new List<GUIControl>();
	
	void Awake() {
		GuiControlsParent = AVUtility.CreateNewGameObject("GUI Manager");
	}
	
	public void AddControl(GUIControl control)
	{
		m_GUIControls.Add(control);
		// Reparenting is what makes the control follow the view.
		control.transform.parent = GuiControlsParent.transform;
	}
	
	public AVGUIText CreateTextControl(string text)
	{
		OTSprite sprite = AVUtility.ConstructSprite(text);
		AVGUIText textField = sprite.gameObject.AddComponent<AVGUIText>();
		AddControl(textField);
		return textField ;
	}
	
	public AVGUIButton CreateButtonControl(string name, OTSpriteAtlasCocos2D container, int frameIndex)
	{
		OTSprite sprite = AVUtility.ConstructSprite(container, frameIndex);
		AVGUIButton buttonControl = sprite.gameObject.AddComponent<AVGUIButton>();
		
		AddControl(buttonControl);
		return buttonControl;
	}
	
	public AVGUIButton CreateButtonControl(string name, string texture)
	{
		OTSprite sprite = AVUtility.ConstructSprite(texture);
		AVGUIButton buttonControl = sprite.gameObject.AddComponent<AVGUIButton>();
		
		AddControl(buttonControl);
		return buttonControl;
	}
	
	void Update ()
	{
		GuiControlsParent.transform.position = OT.view.transform.position;
	}
}
