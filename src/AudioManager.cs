/*
 * Awake stores the instance in a static property, so characters can reach one shared player for
 * one-shot effects and indexed background music.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    [SerializeField] AudioSource bgmSource;
    [SerializeField] AudioSource sfxSource;
    public AudioClip[] sfx;
    public AudioClip[] bgm;
    public float[] volumebgm;

    public static AudioManager AMInstance {get; private set;}

    private void Awake() 
    {
        AMInstance = this;    
    }

    public void PlaySound(AudioClip clip, float volume = 1)
    {
        sfxSource.PlayOneShot(clip, volume);
    }

    public void PlayBGM(int index)
    {
        bgmSource.clip = bgm[index];
        // bgm and volumebgm are read at the same index, so both arrays need an entry for it.
        bgmSource.volume = volumebgm[index];
        bgmSource.Play();
    }
}
