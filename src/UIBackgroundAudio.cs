/*
 * Background music and button sounds that persist across scenes. The three Play methods play a
 * clip once through the component's audio property only while isSoundOn is set, and Update starts
 * or stops audioSource each frame to match isMusicOn.
 */
using UnityEngine;

public class UIBackgroundAudio : MonoBehaviour
{
    public AudioClip back;
    public AudioSource audioSource;
    public AudioClip btn1;
    public AudioClip btn2;

    private void OnLevelWasLoaded()
    {
    }
    public void PlayButton1Sound()
    {
        if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
        {
            audio.PlayOneShot(btn1);
        }
    }

    public void PlayButton2Sound()
    {
        if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
        {
            audio.PlayOneShot(btn2);
        }
    }
    public void PlayButtonBackSound()
    {
        if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
        {
            audio.PlayOneShot(back);
        }
    }
    private void Start()
    {
        // Kept alive across scene loads so music does not restart with each scene.
        DontDestroyOnLoad(gameObject);
        audioSource = GetComponent<AudioSource>();
    }

    private void Update()
    {
        // Polled every frame: when the clip ends while music is on it is played again, and turning
        // music off stops it on the next frame.
        if (audioSource != null && !audioSource.isPlaying && GameSetting.GetInstance().playerConfiguration.isMusicOn)
        {
            audioSource.Play();
        }
        if (audioSource != null && audioSource.isPlaying && !GameSetting.GetInstance().playerConfiguration.isMusicOn)
        {
            audioSource.Stop();
        }
    }
}
