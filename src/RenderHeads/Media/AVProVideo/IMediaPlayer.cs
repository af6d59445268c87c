using UnityEngine;

// AVPro Video Media Player wrapper
namespace RenderHeads.Media.AVProVideo
{
	// Error codes available when MediaPlayerEvent.EventType.Error event callback is received
	public enum ErrorCode
	{
		None,
		/// <summary>
		/// None is 0, while LoadFailed is fixed at 100.
		/// </summary>
		LoadFailed = 100,
	}

	public interface IMediaPlayer
	{
		void Update();
		void Render();
	}
}
