/*
 * Resizes a texture by bilinearly sampling the source once per target pixel into a new mipmapped
 * ARGB32 texture.
 */
using UnityEngine;

public class TextureScale
{
	
	public static Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
	{
		Texture2D result = new Texture2D(targetWidth, targetHeight, TextureFormat.ARGB32, true);
		Color[] rpixels = result.GetPixels(0);
		// incX reduces to 1/targetWidth; for targetWidth 4, columns 0 to 3 sample u at 0, 0.25,
		// 0.5 and 0.75.
		float incX = (1.0f / (float)source.width) * ((float)source.width / targetWidth);
		float incY = (1.0f / (float)source.height) * ((float)source.height / targetHeight);
		for (int px = 0; px < rpixels.Length; px++)
		{
			rpixels[px] = source.GetPixelBilinear(incX * ((float)px % targetWidth), incY * Mathf.Floor(px / targetWidth));
		}
		result.SetPixels(rpixels, 0);
		result.Apply();
		return result;
	}
}
