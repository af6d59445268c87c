/*
 * Declares queries for media duration, video size, playback rate and track presence.
 */
namespace RenderHeads.Media.AVProVideo
{
	public interface IMediaInfo
	{
		float GetDurationMs();
		int GetVideoWidth();
		int GetVideoHeight();
		float GetVideoPlaybackRate();
		bool HasVideo();
		bool HasAudio();
	}
}
