/*
 * Plays game sounds through the first SoundsManager found in the scene. Instance looks that object
 * up on first use and caches it. Short clips go to audioSource as one-shots. PlayLongSound starts
 * a coroutine that loops one randomly picked clip on longSource, then stops that source after the
 * given number of seconds.
 */
using UnityEngine;
using System.Collections;

public class SoundsManager : MonoBehaviour
{
    static SoundsManager _instance;

    public static SoundsManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SoundsManager>();
            }

            return _instance;
        }
    }

    public AudioSource audioSource; // One-shot sounds
    public AudioSource longSource; // Looped work sounds
    public AudioClip trashed;

    public void PlaySound(AudioClip clip)
    {
        audioSource.PlayOneShot(clip);
    }

    public void PlayTrashed()
    {
        PlaySound(trashed);
    }

    /// <summary>
    /// Loops a random clip from clips for the given number of seconds.
    /// </summary>
    public void PlayLongSound(AudioClip[] clips, float seconds)
    {
        StartCoroutine(LongSound(clips, seconds));
    }

    IEnumerator LongSound(AudioClip[] clips, float seconds)
    {
        // The integer Random.Range excludes its max, so every index can come up; an empty clips
        // array throws here.
        longSource.clip = clips[Random.Range(0, clips.Length)];
        longSource.loop = true;
        longSource.Play();

        yield return new WaitForSeconds(seconds);

        longSource.Stop();
    }
}
