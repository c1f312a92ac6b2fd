/*
 * A MonoBehaviour component with no members, so it contributes no runtime behaviour.
 */
using UnityEngine;

public class AVAssetManager : MonoBehaviour {

}
