/*
 * Downloads an asset bundle over HTTP when the component starts and logs the name of every object
 * in it. Start runs as a coroutine: it yields on the WWW request until it ends, stops silently if
 * the request reports an error, then loads all assets from the bundle and logs each name. Download
 * repeats the same steps.
 */
using System.Collections;
using UnityEngine;

public class DownloadAssets : MonoBehaviour
{
    WWW m_Download;
    IEnumerator Start()
    {
        Debug.Log("Downloading assets");
        m_Download = new WWW("http://downloads.example/Unity/CompressedVikingArtAsset.unity3d");

        Debug.Log("Yielding");
        yield return m_Download;
        if (m_Download.error != null)
            yield break;
     
        Debug.Log("Loading assets");
        Object[] objects = m_Download.assetBundle.LoadAll();
     
        Debug.Log("Displaying assets");
        foreach (Object obj in objects)
        {
            Debug.Log(obj.name);
        }
    }
    void Update()
    { }
    IEnumerator Download()
    {
        Debug.Log("Downloading assets");
        m_Download = new WWW("http://downloads.example/Unity/CompressedVikingArtAsset.unity3d");
     
        Debug.Log("Yielding");
        yield return m_Download;
        if (m_Download.error != null)
            yield break;
     
        Debug.Log("Loading assets");
        Object[] objects = m_Download.assetBundle.LoadAll();

        Debug.Log("Displaying assets");
        foreach (Object obj in objects)
        {
            Debug.Log(obj.name);
        }
    }
}
