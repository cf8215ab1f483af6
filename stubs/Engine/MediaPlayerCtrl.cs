// Stands in for MediaPlayerCtrl (Easy Movie Texture video player): nothing is decoded; a loaded video is ready the next
// frame and a played one ends after a fixed number of frames.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public delegate void VideoReady();
    public delegate void VideoEnd();

    public VideoReady OnReady;
    public VideoEnd OnEnd;

    public const int PlayFrames = 30;

    string file;
    bool ready, playing;
    int framesPlayed;

    public void Load(string strFileName)
    {
        file = strFileName;
        ready = false;
        playing = false;
    }

    // Plays once the video is ready; from the start again if it had ended.
    public void Play()
    {
        playing = true;
        framesPlayed = 0;
    }

    public void UnLoad()
    {
        file = null;
        ready = playing = false;
    }

    void Update()
    {
        if (file == null) return;
        if (!ready)
        {
            ready = true;
            if (OnReady != null) OnReady();
        }
        else if (playing && ++framesPlayed >= PlayFrames)
        {
            playing = false;
            if (OnEnd != null) OnEnd();
        }
    }
}
