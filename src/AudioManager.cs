using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;
    public void ButtonClick() { }
    public void PlayShoot() { }
}
