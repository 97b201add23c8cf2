/*
 * Plays the click or the weapon-choice clip on one shared AudioSource, swapping its clip just
 * before each Play.
 */
using UnityEngine;

public class Sound : MonoBehaviour
{
    public static Sound sound;
    public AudioSource Audio;
    public AudioClip Click, Chonvukhi;

    void Awake()
    {
        sound = this;
    }

    public void ClickButton()
    {
        Audio.clip = Click;
        Audio.Play();
    }

    public void ClickChonvukhi()
    {
        Audio.clip = Chonvukhi;
        Audio.Play();
    }
}
