/*
 * Turns a hex string's first three digit pairs into a Color, so FF8000 gives (1, 0.502, 0);
 * strings shorter than six characters make Substring throw.
 */
using UnityEngine;

public class ColorTool 
{
	public static Color ColorHx16toRGB(string colorStr)
	{
        System.Int32 r = System.Convert.ToInt32(colorStr.Substring(0, 2), 16);
        System.Int32 g = System.Convert.ToInt32(colorStr.Substring(2, 2), 16);
        System.Int32 b = System.Convert.ToInt32(colorStr.Substring(4, 2), 16);

		return new Color(r / 255f, g / 255f, b / 255f);
	}
}
