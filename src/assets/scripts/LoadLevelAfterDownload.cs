/*
 * Empty component whose attribute makes Unity add an AVAssetManager alongside it.
 */
using UnityEngine;

[RequireComponent(typeof(AVAssetManager))]
public class LoadLevelAfterDownload : MonoBehaviour
{
}
