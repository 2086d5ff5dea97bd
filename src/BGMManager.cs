/*
 * Plays background music by putting one clip from the track array into the shared AudioSource; the
 * other methods stop, pause or resume that same source.
 */
using UnityEngine;

public class BGMManager : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip[] bgmTracks; // 將你的 BGM 加入這個陣列

    private void Start()
    {
        PlayBGM(0); // 播放第一首 BGM
    }

    public void PlayBGM(int trackIndex)
    {
        // An index at or past the array's end changes nothing.
        if (bgmTracks.Length > trackIndex)
        {
            audioSource.clip = bgmTracks[trackIndex];
            audioSource.Play();
        }
    }

    public void StopBGM()
    {
        audioSource.Stop();
    }

    public void PauseBGM()
    {
        audioSource.Pause();
    }

    public void ResumeBGM()
    {
        audioSource.UnPause();
    }
}
