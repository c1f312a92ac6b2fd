/*
 * Downloads an asset bundle holding an enemy sprite sheet, builds an OT Cocos2D sprite atlas from
 * its texture and data file, and shows frame 0 as a sprite. Start runs as a coroutine that waits
 * on the WWW request, then checks each step in turn: bundle entry present, texture loaded, data
 * TextAsset loaded, OT framework valid, atlas component added. It logs the first step that fails
 * and stops there. The fields keep the request, texture, data and atlas after Start returns.
 */
using System.Collections;
using UnityEngine;

public class DownloadConstruct : MonoBehaviour
{
    WWW m_EnemyDownload;
    Texture2D m_EnemyTexture;
    TextAsset m_EnemyTextureData;


    OTSpriteAtlasCocos2D m_EnemySpriteAtlas;

    IEnumerator Start()
    {
        Debug.Log("Creating new WWW");
        m_EnemyDownload = new WWW("http://downloads.example/Unity/enemySpriteSheet.unity3d");

        Debug.Log("yielding");
        yield return m_EnemyDownload;

        // The yield resumes once the request ends; isDone together with a null error marks a
        // successful download.
        if (m_EnemyDownload.isDone && m_EnemyDownload.error == null)
        {
            Debug.Log("Enemy download finished");

            if (m_EnemyDownload.assetBundle.Contains("enemy_SpriteSheet"))
            {
                Debug.Log("Enemy spritesheet found");
                m_EnemyTexture = m_EnemyDownload.assetBundle.Load("enemy_SpriteSheet") as Texture2D;

                if (m_EnemyTexture != null)
                {
                    // Loaded by type, so an entry of another type with this name gives null and
                    // ends at the Data == null log.
                    m_EnemyTextureData = m_EnemyDownload.assetBundle.Load("enemy_SpriteSheetData", typeof(TextAsset)) as TextAsset;

                    if (m_EnemyTextureData != null)
                    {
                        if (OT.isValid)
                        {
                            GameObject atlasObject = new GameObject();
                            m_EnemySpriteAtlas = atlasObject.AddComponent(typeof(OTSpriteAtlasCocos2D)) as OTSpriteAtlasCocos2D;

                            if (m_EnemySpriteAtlas != null)
                            {
                                m_EnemySpriteAtlas.name = "EnemySpriteSheet";
                                // Texture and data file go on the atlas before the sprite is
                                // created, so the container is fully set when the sprite is given
                                // frame 0.
                                m_EnemySpriteAtlas.texture = m_EnemyTexture;
                                m_EnemySpriteAtlas.atlasDataFile = m_EnemyTextureData;

                                OTSprite sprite = OT.CreateObject(OTObjectType.Sprite).GetComponent(typeof(OTSprite)) as OTSprite;
                                sprite.spriteContainer = m_EnemySpriteAtlas;
                                sprite.frameIndex = 0;
                            }
                            else
                            {
                                Debug.Log("Atlas == null");
                            }
                        }
                        else
                        {
                            Debug.Log("OT Framework not valid");
                        }
                    }
                    else
                    {
                        Debug.Log("Data == null");
                    }
                }
                else
                {
                    Debug.Log("Enemy texture == null");
                }
            }
            else
            {
                Debug.Log("Asset bundle does NOT contain 'enemy_SpriteSheet'");
            }
        }
        else
        {
            Debug.Log("Enemy download NOT finished");
        }
    }
    void Update()
    {
    }
}
