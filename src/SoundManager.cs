/*
 * Plays seven sound objects and sets their volume from shared flags in GameSound. Each frame it
 * plays every sound whose start flag is set and then clears that flag, and it reapplies the volume
 * whenever soundChanged is set.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public GameObject[] soundList = new GameObject[7];

    void Start()
    {
        for (int i = 1; i <= 7; i++)
        {
            soundList[i - 1].GetComponent<AudioSource>().Stop();
            // Volume is kept on a 0-100 scale, so 50 becomes 0.5.
            soundList[i - 1].GetComponent<AudioSource>().volume = GameSound.volume * 0.01f;
        }
    }

    void Update()
    {
        int i = 0;
        for (i = 1; i <= 7; i++)
        {
            if (GameSound.isSoundStart[i - 1])
            {
                soundList[i - 1].GetComponent<AudioSource>().Play();
                GameSound.isSoundStart[i - 1] = false;
            }
        }
        if (GameSound.soundChanged)
        {
            GameSound.soundChanged = false;
            for (i = 1; i <= 7; i++)
            {
                soundList[i - 1].GetComponent<AudioSource>().volume = GameSound.volume * 0.01f;
            }
        }
    }
}
