using UnityEngine;

// AVPro Video Media Player wrapper
namespace RenderHeads.Media.AVProVideo
{
	// Returns the dimensions and details of the video texture
	public interface IMediaProducer
	{
		// Get the associated texture handle (or null for none)
		Texture GetTexture();
		
		// Returns a value that increments when each new video texture is output
		int GetTextureFrameCount();

		// Returns if the texture should be flipped vertically
		bool RequiresVerticalFlip();
	}
}
