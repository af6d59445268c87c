// Stand-in of the AVPro Video plug-in's MediaPlayer (RenderHeads.Media.AVProVideo), for running the scripts outside Unity.
namespace RenderHeads.Media.AVProVideo
{
    public interface IMediaControl
    {
        bool IsPlaying();
    }

    public class MediaPlayer : UnityEngine.MonoBehaviour, IMediaControl
    {
        public enum FileLocation { AbsolutePathOrURL, RelativeToProjectFolder, RelativeToStreamingAssetsFolder, RelativeToDataFolder, RelativeToPeristentDataFolder }

        public FileLocation m_VideoLocation;
        public string m_VideoPath;
        bool playing;

        public IMediaControl Control { get { return this; } }
        bool IMediaControl.IsPlaying() { return playing; }

        public bool OpenVideoFromFile(FileLocation location, string path, bool autoPlay = true)
        {
            m_VideoLocation = location;
            m_VideoPath = path;
            playing = autoPlay && !string.IsNullOrEmpty(path);
            return !string.IsNullOrEmpty(path);
        }

        public void Play() { playing = !string.IsNullOrEmpty(m_VideoPath); }
        public void Pause() { playing = false; }
        public void Stop() { playing = false; }
    }
}
