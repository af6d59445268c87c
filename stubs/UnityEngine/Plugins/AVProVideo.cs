// Stand-in of the AVPro Video plug-in's MediaPlayer (RenderHeads.Media.AVProVideo), for running the scripts outside Unity.
namespace RenderHeads.Media.AVProVideo
{
    public class MediaPlayer : UnityEngine.MonoBehaviour
    {
        public enum FileLocation { AbsolutePathOrURL }

        public string m_VideoPath;
        bool playing;

        public MediaPlayer Control => this;
        public bool IsPlaying() => playing;

        /// <summary>
        /// Unlike the plug-in, this opens no file; playing is only a flag.
        /// </summary>
        public void OpenVideoFromFile(FileLocation location, string path, bool autoPlay)
        {
            m_VideoPath = path;
            playing = autoPlay && !string.IsNullOrEmpty(path);
        }

        public void Play() => playing = !string.IsNullOrEmpty(m_VideoPath);
        public void Pause() => playing = false;
        public void Stop() => playing = false;
    }
}
