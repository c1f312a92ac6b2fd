/*
 * Picks a bitmap font from a fixed catalogue by face name, colour and requested size, loading it
 * from Resources on first use. GetFont first rescales the requested size from a 960-pixel-wide
 * design to the current screen width. It then scans m_Fonts for the entry with matching name and
 * colour whose size is nearest. The loaded Font is cached on that shared entry, so later calls
 * from any caller reuse it.
 */
using UnityEngine;

public class AVFontManager : MonoBehaviour
{
	/// <summary>
	/// Size used by the two-argument GetFont; it is a design size at 960 pixels wide and is
	/// rescaled like any other request.
	/// </summary>
	public const int DEFAULT_SIZE = 72; 
	
	public class AVFontDescription
	{
		public string name;
		public string color;
		public int size;
		public string fileName;
		public Font m_Font;
	}
	
	/// <summary>
	/// Catalogue searched by GetFont, listed within each face from largest to smallest size;
	/// because the search keeps the first entry on a tie, an equidistant request resolves to the
	/// larger size. Entries are static and shared, so the Font cached in m_Font lives for the whole
	/// run.
	/// </summary>
	public static AVFontDescription[] m_Fonts = new AVFontDescription[]
	{
		new AVFontDescription { name = "Woodstamp", color = "LightBlue", size = 128, fileName = "WoodstampWhite128"},
		new AVFontDescription { name = "Woodstamp", color = "White", size = 128, fileName = "WoodstampWhite128"},
		new AVFontDescription { name = "Woodstamp", color = "LightBlue", size = 72, fileName = "WoodstampLightBlue72"},
		new AVFontDescription { name = "Woodstamp", color = "White", size = 72, fileName = "WoodstampWhite72"},
		new AVFontDescription { name = "Woodstamp", color = "LightBlue", size = 50, fileName = "WoodstampLightBlue50"},
		new AVFontDescription { name = "Woodstamp", color = "White", size = 50, fileName = "WoodstampWhite50"},
		new AVFontDescription { name = "Woodstamp", color = "White", size = 42, fileName = "WoodstampWhite42"},
		new AVFontDescription { name = "Woodstamp", color = "LightBlue", size = 36, fileName = "WoodstampWhite36"},
		new AVFontDescription { name = "Woodstamp", color = "White", size = 36, fileName = "WoodstampWhite36"},
		new AVFontDescription { name = "Woodstamp", color = "LightBlue", size = 25, fileName = "WoodstampLightBlue25"},
		new AVFontDescription { name = "Woodstamp", color = "White", size = 25, fileName = "WoodstampWhite25"},
		
		new AVFontDescription { name = "Poplar", color = "White", size = 128, fileName = "PoplarWhite128"},
		new AVFontDescription { name = "Poplar", color = "Black", size = 128, fileName = "PoplarBlack128"},
		new AVFontDescription { name = "Poplar", color = "Yellow", size = 128, fileName = "PoplarYellow128"},
		new AVFontDescription { name = "Poplar", color = "White", size = 72, fileName = "PoplarWhite72"},
		new AVFontDescription { name = "Poplar", color = "Black", size = 72, fileName = "PoplarBlack72"},
		new AVFontDescription { name = "Poplar", color = "Yellow", size = 72, fileName = "PoplarYellow72"},
		new AVFontDescription { name = "Poplar", color = "White", size = 64, fileName = "PoplarWhite64"},
		new AVFontDescription { name = "Poplar", color = "Black", size = 64, fileName = "PoplarBlack64"},
		new AVFontDescription { name = "Poplar", color = "Yellow", size = 64, fileName = "PoplarYellow64"},
		new AVFontDescription { name = "Poplar", color = "White", size = 50, fileName = "PoplarWhite50"},
		new AVFontDescription { name = "Poplar", color = "Black", size = 50, fileName = "PoplarBlack50"},
		new AVFontDescription { name = "Poplar", color = "Yellow", size = 50, fileName = "PoplarYellow50"},
		new AVFontDescription { name = "Poplar", color = "White", size = 42, fileName = "PoplarWhite42"},
		new AVFontDescription { name = "Poplar", color = "Black", size = 42, fileName = "PoplarBlack42"},
		new AVFontDescription { name = "Poplar", color = "Yellow", size = 42, fileName = "PoplarYellow42"},
		new AVFontDescription { name = "Poplar", color = "White", size = 32, fileName = "PoplarWhite32"},
		new AVFontDescription { name = "Poplar", color = "Black", size = 32, fileName = "PoplarBlack32"},
		new AVFontDescription { name = "Poplar", color = "Yellow", size = 32, fileName = "PoplarYellow32"},
		new AVFontDescription { name = "Poplar", color = "White", size = 25, fileName = "PoplarWhite25"},
		new AVFontDescription { name = "Poplar", color = "Black", size = 25, fileName = "PoplarBlack25"},
		new AVFontDescription { name = "Poplar", color = "Yellow", size = 25, fileName = "PoplarYellow25"},
		new AVFontDescription { name = "Poplar", color = "White", size = 16, fileName = "PoplarWhite16"},
		new AVFontDescription { name = "Poplar", color = "Black", size = 16, fileName = "PoplarBlack16"},
		new AVFontDescription { name = "Poplar", color = "Yellow", size = 16, fileName = "PoplarYellow16"}
	};
	
	public static Font GetFont(string name, string color)
	{
		return GetFont(name, color, DEFAULT_SIZE);
	}
	
	/// <summary>
	/// Name and colour must match by exact, case-sensitive string equality; a pair with no entry
	/// gives null.
	/// </summary>
	public static Font GetFont(string name, string color, int size)
	{	
		// Scales linearly with screen width and truncates: a request of 72 on a 480-wide screen
		// becomes 72 / 2.0 = 36, and on a 1920-wide screen becomes 144.
		size = (int) (size / (960.0f/Screen.width));
		
		AVFontDescription font = null;
		int diff = int.MaxValue;
		foreach(AVFontDescription avFont in m_Fonts)
		{
			if (avFont.name == name && avFont.color == color)
			{
				// Strict less-than keeps the earlier entry on a tie: Woodstamp White at a scaled
				// size of 46 is 4 away from both 50 and 42, and 50 wins because it is listed
				// first. At 144, Poplar White picks 128, which is 16 away.
				if (Mathf.Abs(avFont.size - size) < diff)
				{
					diff = Mathf.Abs(avFont.size - size);
					font = avFont;
				}
			}
		}
		
		if (font != null)
		{
			// Loaded once per catalogue entry; if Resources.Load finds no font, m_Font stays null,
			// null is returned, and the load is tried again on the next call.
			if (font.m_Font == null)
			{
				Font temp = Resources.Load(font.fileName, typeof(Font)) as Font;
				font.m_Font = temp;
			}
			
			return font.m_Font;
		}
		
		// Reached only when no entry has both the requested name and colour.
		return null;
	}
}
