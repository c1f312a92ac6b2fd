/*
 * A MonoBehaviour with no members; adding it to an object does nothing.
 */
using UnityEngine;

public class AVAtlasInitializer : MonoBehaviour {
}
