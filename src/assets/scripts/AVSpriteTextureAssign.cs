/*
 * An empty component whose only effect is that Unity adds an OTSprite alongside it.
 */
using UnityEngine;

[RequireComponent (typeof(OTSprite))]
public class AVSpriteTextureAssign : MonoBehaviour
{
}
