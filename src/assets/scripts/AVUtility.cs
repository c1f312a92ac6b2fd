/*
 * Static helpers shared by the game's scripts: text formatting (wrapped sentences, comma-grouped
 * numbers, hh:mm:ss clocks), simple hit and colour tests, and factories that build GameObjects,
 * GUITextures, TextMeshes and OT sprites from Resources or atlas containers. The loaders log
 * through Debug and return null or -1 for the failures they check, so callers must test the
 * result. ConstructText builds on CreateNewGameObject, and CreateGUIObjectFromAsset builds on
 * LoadTextureFromResources.
 */
using UnityEngine;
using System.Xml;
using System;

public class AVUtility
{
    #region String Formatting
    /// <summary>
    /// Replaces a space with a newline once the running count reaches lineCharacterLength. The
    /// count sums word lengths only, not spaces, and is checked before each word is added, so a
    /// line can pass the limit by one word. With limit 5, "aa bbb cc dd" counts 3 after bbb, joins
    /// cc (count 5), then puts dd on a new line. The first word is never counted. A null sentence
    /// throws at Split.
    /// </summary>
    public static string WrapSentance(string sentance, int lineCharacterLength)
    {
        string[] parts = sentance.Split(' ');
        int currentLineLength = 0;
        string newSentance = parts[0];
        for (int i = 1; i < parts.Length; i++)
        {
            if (currentLineLength < lineCharacterLength)
            {
                newSentance += " ";
            }
            else
            {
                newSentance += "\n";
                currentLineLength = 0;
            }
            newSentance += parts[i];
            currentLineLength += parts[i].Length;
        }
        return newSentance;
    }
    #endregion

    #region Misc

    /// <summary>
    /// Display metrics readable by any class; the protected setter limits writes to AVUtility and
    /// types derived from it.
    /// </summary>
    public static float Density
    {
        get;
        protected set;
    }

    public static int DensityDPI
    {
        get;
        protected set;
    }

    public static int HeightPixels
    {
        get;
        protected set;
    }

    public static int WidthPixels
    {
        get;
        protected set;
    }

    public static float ScaledDensity
    {
        get;
        protected set;
    }

    public static float XDPI
    {
        get;
        protected set;
    }

    public static float YDPI
    {
        get;
        protected set;
    }

    public static void DisplayMetricsAndroid()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
    }
    #region Collision Detection

    /// <summary>
    /// Treats yMin as the rectangle's top edge, with the rectangle extending downward by height: a
    /// rect at y 100 with height 50 accepts y strictly between 50 and 100. x must lie strictly
    /// between xMin and xMin + width, so points on an edge return false.
    /// </summary>
    public static bool RectangleHit(Vector2 touch, Rect rect)
    {
        if (touch.y < rect.yMin && touch.y > rect.yMin - rect.height && touch.x > rect.xMin && touch.x < rect.xMin + rect.width)
        {
            return true;
        }
        else return false;
    }

    #endregion

    #region Comparison

    /// <summary>
    /// Uses exact float equality per channel, so colours that differ only by rounding count as
    /// different; alpha is compared only when checkAlpha is true.
    /// </summary>
    public static bool ColorCompare(Color a, Color b, bool checkAlpha)
    {
        if (a.r != b.r)
            return false;

        if (a.g != b.g)
            return false;

        if (a.b != b.b)
            return false;

        if (checkAlpha && a.a != b.a)
            return false;

        return true;
    }

    #endregion

    #region EXT
    /// <summary>
    /// Walks the decimal string from its last digit, prepending each digit. A finished group plus
    /// its comma is four characters, so a length of 3 mod 4 means a comma is due: 1234567 builds
    /// 567, ,567, 234,567, ,234,567, then 1,234,567.
    /// </summary>
    public static string PriceStringFromInt(int val)
    {
        string val_string = val.ToString();

        String finalVal = String.Empty;

        for (int i = val_string.Length - 1; i >= 0; i--)
        {
            if (finalVal.Length % 4 == 3)
            {
                finalVal = "," + finalVal;
            }
            finalVal = val_string[i] + finalVal;
        }

        return finalVal;
    }

    /// <summary>
    /// Casting drops the fraction, then repeated subtraction carries seconds into minutes and
    /// minutes into hours: 3725.9 gives 3725 s, then 62 min 5 s, then 1 h 2 min, printed 01:02:05.
    /// Fields are only padded up to two digits, so 100 hours prints as 100.
    /// </summary>
    public static string TimeStringFromFloat(float val)
    {
        int hours = 0;
        int minuets = 0;

        int seconds = (int)(val);
        while (seconds >= 60)
        {
            seconds -= 60;
            minuets++;
        }

        while (minuets >= 60)
        {
            minuets -= 60;
            hours++;
        }

        string hourString = hours.ToString();
        string minuetString = minuets.ToString();
        string secondString = seconds.ToString();

        if (hourString.Length == 1)
            hourString = "0" + hourString;

        if (minuetString.Length == 1)
            minuetString = "0" + minuetString;

        if (secondString.Length == 1)
            secondString = "0" + secondString;

        string finalVal = string.Empty + hourString + ":" + minuetString + ":" + secondString;

        return finalVal;
    }
    #endregion

    #endregion
    #region Loading

    /// <summary>
    /// Returns the index and gives access to the found OTAtlasData in outData on the OTContainer based on name.
    /// </summary>
    public static int GetAtlasDataFromContainer(OTContainer container, string name, out OTAtlasData outData)
    {
        outData = null;
        if (container != null)
        {
            // Only Cocos2D atlas containers are searched; any other kind logs an error and falls
            // through to the -1 result.
            OTSpriteAtlasCocos2D cocos2DContainer = container as OTSpriteAtlasCocos2D;
            if (cocos2DContainer != null)
            {
                for (int i = 0; i < cocos2DContainer.atlasData.Length; i++)
                {
                    OTAtlasData atlasData = cocos2DContainer.atlasData[i];
                    // Matches on the text before the first dot, so "enemy.png" equals
                    // "enemy.plist"; the first matching entry wins.
                    if (atlasData.name.Split('.')[0] == name.Split('.')[0])
                    {
                        outData = atlasData;
                        return i;
                    }
                }
            }
            else
            {
                Debug.LogError("AVUtility: GetAtlasDataFromContainer() - * atlas == null *");
            }
        }
        else
        {
            Debug.LogError("AVUtility: GetAtlasDataFromContainer() - * container == null *");
        }

        Debug.LogWarning("AVUtility: GetAtlasDataFromContainer() - * returning -1 (Name: " + name + " ) *");

        return -1;
    }

    /// <summary>
    /// The new object is placed in the current scene at the world origin.
    /// </summary>
    public static GameObject CreateNewGameObject(string name)
    {
        GameObject newObject = new GameObject();
        newObject.transform.position = Vector3.zero;
        newObject.name = name;
        return newObject;
    }

    /// <summary>
    /// A missing asset, an asset of another type or an exception while loading is logged and gives
    /// null.
    /// </summary>
    public static Texture2D LoadTextureFromResources(string name)
    {
        try
        {
            Texture2D tex = Resources.Load(name, typeof(Texture2D)) as Texture2D;
            if (tex != null)
            {
                return tex;
            }
            else
            {
                Debug.LogError("AVUtility: LoadTextureFromResources(" + name + ") - * Texture == null *");

                Debug.LogWarning("Make sure '" + name + "' is located in the Resources folder of your project files");
            }
        }
        catch (Exception e)
        {
            Debug.LogError("AVUtility: LoadTextureFromResources(" + name + ") - * Texture failed to load: " + e.Message + "*");
        }
        return null;
    }

    /// <summary>
    /// A zero local scale leaves the drawn size to pixelInset alone, while position places the
    /// texture in viewport space. Returns null after logging when the texture does not load.
    /// </summary>
    static GUITexture CreateGUIObjectFromAsset(Rect pixelInset, Vector3 position, string texture)
    {
        Texture2D loadedTex = LoadTextureFromResources(texture);

        if (loadedTex != null)
        {
            GameObject bob = new GameObject();
            GUITexture tex = bob.AddComponent(typeof(GUITexture)) as GUITexture;
            tex.pixelInset = pixelInset;
            tex.transform.position = position;
            tex.transform.localScale = Vector3.zero;
            tex.texture = loadedTex;

            GUITextureScaleScript scale = bob.AddComponent(typeof(GUITextureScaleScript)) as GUITextureScaleScript;
            scale.AllowDownsizing = true;
            return tex;
        }
        else
        {
            Debug.LogError("PlayerGenerator: CreateGUIObjectFromAsset(" + texture + ") - * loadedTex == null *");
            return null;
        }
    }

    /// <summary>
    /// Returns the instantiated clone, not the loaded asset. Only ArgumentException is caught and
    /// turned into null; other exceptions propagate.
    /// </summary>
    public static GameObject LoadPrefab(string name)
    {
        try
        {
            GameObject prefab = GameObject.Instantiate(Resources.Load(name)) as GameObject;
            return prefab;
        }
        catch (System.ArgumentException e)
        {
            Debug.LogError("AVUtility: LoadPrefab() - * Resource failed to load - Exception Message:" + e.Message + " *");
        }
        return null;
    }
    #endregion
    #region OrthelloTech

    /// <summary>
    /// A null container returns null without a log. A container without a texture logs and returns
    /// null before any sprite is created.
    /// </summary>
    public static OTSprite ConstructSprite(OTSpriteAtlasCocos2D Container, int frameIndex)
    {
        OTSprite returnSprite = null;
        if (Container != null)
        {
            if (Container.texture == null)
            {
                Debug.LogError("AVUtility: ConstructSprite() - * Container texture is null *");
                return null;
            }

            returnSprite = OT.CreateObject(OTObjectType.Sprite).GetComponent(typeof(OTSprite)) as OTSprite;
            if (returnSprite != null)
            {
                returnSprite.spriteContainer = Container;
                returnSprite.frameIndex = frameIndex;
            }
            else
            {
                Debug.LogError("AVUtility: ConstructSprite() - * sprite == null *");
            }
        }

        return returnSprite;
    }

    /// <summary>
    /// The Vector2 position sets z to 0. The optional parent is attached after positioning, and
    /// Unity keeps the world position when parenting.
    /// </summary>
    public static OTSprite ConstructSprite(Texture2D texture, Vector2 position, Vector2 size, int depth, string name, GameObject parent)
    {

      
        OTSprite sprite = OT.CreateObject(OTObjectType.Sprite).GetComponent(typeof(OTSprite)) as OTSprite;
        sprite.image = texture;
        sprite.size = size;
        sprite.transform.position = position;
        sprite.depth = depth;
        if (parent != null)
        {
            sprite.transform.parent = parent.transform;
        }
        sprite.name = name;
        return sprite;
    }


    /// <summary>
    /// If the texture does not load, the error is logged and the sprite is still returned without
    /// an image; an exception returns null.
    /// </summary>
    public static OTSprite ConstructSprite(string textureName)
    {
        OTSprite returnSprite;

        try
        {
            returnSprite = OT.CreateObject(OTObjectType.Sprite).GetComponent(typeof(OTSprite)) as OTSprite;

            if (returnSprite != null)
            {

                Texture2D texture = Resources.Load(textureName, typeof(Texture2D)) as Texture2D;

                if (texture != null)
                {
                    returnSprite.image = texture;
                    returnSprite.materialReference = "alpha";
                    returnSprite.gameObject.name = textureName;
                }
                else
                {
                    Debug.LogError("AVUtility: ConstructSprite(" + textureName + ") - * Texture failed to load *");
                }
            }
            else
            {
                Debug.LogError("AVUtility: ConstructSprite(" + textureName + ") - * Sprite failed to be constructed for some wierd reason *");
            }
        }
        catch (Exception e)
        {
            returnSprite = null;
            Debug.LogError("AVUtility: ConstructSprite(" + textureName + ") - * Exception handled: " + e.Message + " *");
        }

        return returnSprite;
    }


    #endregion
    #region Unity
    /// <summary>
    /// The object is named after its text and drawn with the font's own material through an added
    /// MeshRenderer. size scales it uniformly, and the parent is attached last so the given
    /// position stays the world position.
    /// </summary>
    public static TextMesh ConstructText(string text, Vector3 position, float size, Font font,
                                            TextAnchor anchor, TextAlignment alignment, GameObject parent)
    {
        GameObject newObject = CreateNewGameObject("Text: " + text);
        TextMesh newText = newObject.AddComponent(typeof(TextMesh)) as TextMesh;

        newText.font = font;

        newText.text = text;
        newText.transform.localScale = new Vector3(size, size, size);
        newText.transform.position = position;
        newText.alignment = alignment;
        newText.anchor = anchor;

        MeshRenderer rendy = newObject.AddComponent(typeof(MeshRenderer)) as MeshRenderer;

        rendy.material = font.material;

        if (parent != null)
        {
            newObject.transform.parent = parent.transform;
        }
        return newText;
    }
    #endregion
}
