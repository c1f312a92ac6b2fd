using UnityEngine;

public class AVSpriteAtlasInitializer : MonoBehaviour
{
	private OTSpriteAtlasCocos2D m_Atlas;
	
	public string texture;
	public TextAsset dataFile;
	
	// Use this for initialization
	void Start()
	{
		// Needs an OTSpriteAtlasCocos2D on this GameObject; otherwise the next line throws.
		m_Atlas = GetComponent(typeof(OTSpriteAtlasCocos2D)) as OTSpriteAtlasCocos2D;
		m_Atlas.reloadData = true;
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
}
