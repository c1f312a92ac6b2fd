/*
 * A component with no members; attaching it changes nothing at runtime.
 */
using UnityEngine;

public class AVGuiTextureInitializer : MonoBehaviour
{
	
}
