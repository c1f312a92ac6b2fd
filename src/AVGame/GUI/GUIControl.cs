using UnityEngine;

public class GUIControl : MonoBehaviour {

	// Function to call when this GUI element is "touched" (clicked for pc)
	public ObjectTouch GuiFunction;
	public AceTouchType TouchType;
	public float xPos = 0;
	public float yPos = 0;

	public virtual void AddFunction(ObjectTouch function)
	{
		GuiFunction = function;
	}
	
	public float xOffset =0;
	public float yOffset =0;
	public float xSize = 0;
	public float ySize = 0;
	
	public int ButtonPadding = 10;
	
	/// <summary>
	/// Check the touch if it is collided with the gamebutton
	/// </summary>
	/// <param name="touch">Touch.</param>
	public virtual void CheckTouch(AceTouchInput touch) {
		
	}
	
	void Update ()
	{
		// xPos and yPos are screen fractions measured from the bottom-left, recentred on the
		// screen middle. xPos 0.5 on a 1024-wide screen gives x 0 before offsets.
		this.transform.localPosition = new Vector3(Screen.width*xPos, Screen.height*yPos) - new Vector3(Screen.width/2, Screen.height/2) + new  Vector3(xOffset + xSize/2, yOffset + ySize/2, 0);
		// z scale is 0.
		this.transform.localScale = new Vector3(xSize, ySize, 0);
		
	}
}
