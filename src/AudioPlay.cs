/*
 * Keeps one persistent sound player that other scripts call through Inst to play the click,
 * right-move and wrong-move clips on the attached AudioSource.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]

public class AudioPlay : MonoBehaviour
{
    public static AudioPlay Inst;

    [SerializeField]
    private AudioClip clickClip;

    [SerializeField]
    private AudioClip rightClip;

    [SerializeField]
    private AudioClip wrongClip;

    public AudioSource audio;

    void Awake()
    {
        if (Inst == null)
        {
            Inst = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else if (Inst != this)
        {
            Destroy(this.gameObject);
        }

    }

    void Start()
    {
        audio = GetComponent<AudioSource>();
    }


    public void PlayClick()
    {
        // PlayOneShot lets this clip overlap one still playing instead of cutting it off.
        audio.PlayOneShot(clickClip);
    }

    public void PlayRight()
    {
        audio.PlayOneShot(rightClip);
    }

    public void PlayWrong()
    {
        audio.PlayOneShot(wrongClip);
    }


}
