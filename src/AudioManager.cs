using UnityEngine;

/// <summary>
/// The game's sounds, played through the AudioSource on its object.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;
    public AudioClip buttonClip;
    public AudioClip shootClip;

    void Awake()
    {
        Instance = this;
    }

    public void ButtonClick()
    {
        audio.PlayOneShot(buttonClip);
    }

    public void PlayShoot()
    {
        audio.PlayOneShot(shootClip);
    }
}
