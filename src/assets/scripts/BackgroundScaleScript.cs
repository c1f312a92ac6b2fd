/*
 * Waits until the sprite has an image or a container, then enlarges it by screen width over 960,
 * never shrinking it.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(OTSprite))]
public class BackgroundScaleScript : MonoBehaviour
{
    private OTSprite m_Sprite;

    IEnumerator Start()
    {
        m_Sprite = GetComponent(typeof(OTSprite)) as OTSprite;

        while(m_Sprite.image == null && m_Sprite.spriteContainer == null)
        {
            yield return new WaitForEndOfFrame();
        }

        // Example: 1920 wide gives 2; 800 is clamped to 1.
        float scaleX = Screen.width / 960.0f;
        if(scaleX < 1.0f)
        {
            scaleX = 1.0f;
        }
        m_Sprite.size *= scaleX;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
