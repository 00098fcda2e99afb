/*
 * Texture helpers: ScaleTexture resamples a source into a new RGB24 texture of the given size by
 * bilinear sampling, and saveToFile writes a texture as PNG bytes to dir/name.
 */
using System;
using UnityEngine;
using System.IO;

/**
 * A util class to deal with texture conversion;
 * */
public class Converter
{
	
	public Converter ()
	{
	}

	/**
	 * Scale the texture to the ouput size
	 * */
	public static Texture2D ScaleTexture(Texture2D source,int targetWidth,int targetHeight) {
	    Texture2D result=new Texture2D(targetWidth,targetHeight,TextureFormat.RGB24, false);
	    Color[] rpixels=result.GetPixels(0);
	    // The step per output pixel in normalized coordinates reduces to 1/targetWidth, so for a
	    // width of 4 the samples fall at u = 0, 0.25, 0.5 and 0.75.
	    float incX=(1.0f/source.width)*((float)source.width/targetWidth);
	    float incY=(1.0f/source.height)*((float)source.height/targetHeight);
	    for(int px=0; px<rpixels.Length;px++) {
	        rpixels[px] = source.GetPixelBilinear(incX*(px%targetWidth),
	            incY*Mathf.Floor(px/targetWidth));
	    }
	    result.SetPixels(rpixels,0);
	    result.Apply();
	    return result;
	}

	public static void saveToFile(Texture2D tex, string dir, string name){
		
		// FileMode.Create replaces any existing file with that name.
		FileStream file = File.Open(dir + "/" + name, FileMode.Create);
		try {
			byte [] bytes = tex.EncodeToPNG();
			
			BinaryWriter binary = new BinaryWriter(file);
			
			binary.Write(bytes);
		} finally {
			file.Close ();
		}
	}
}
