/*
 * Plays the game's sound effects as one-shots on a single AudioSource that must sit on the same
 * GameObject. Awake sets that source up as 2D, non-looping and full volume, and publishes the
 * component through a static Instance for other scripts.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundsManager : MonoBehaviour {

    private AudioSource audioSource;
    [SerializeField]
    private AudioClip bottleHit1;
    [SerializeField]
    private AudioClip bottleHit2;
    [SerializeField]
    private AudioClip bottleThrow;
    [SerializeField]
    private AudioClip win;

    public static SoundsManager Instance;

    // Use this for initialization
    void Awake() {
        audioSource = GetComponent<AudioSource>();
        audioSource.spatialBlend = 0;
        audioSource.playOnAwake = false;
        audioSource.volume = 1;
        audioSource.loop = false;
        // Each later Awake overwrites Instance, so the most recently awakened manager wins.
        Instance = this;
    }

    public void PlayHit() {
        // The integer overload excludes the upper bound, so i is 0 or 1 and each hit clip plays
        // about half the time.
        int i = Random.Range(0,2);
        if (i < 1) {
            audioSource.PlayOneShot(bottleHit1);
        } else {
            audioSource.PlayOneShot(bottleHit2);
        }
    }
    public void PlayThrow() {
        audioSource.PlayOneShot(bottleThrow);
    }
    public void PlayWin() {
        audioSource.PlayOneShot(win);
    }
    public void StopPlay() {
        // Stopping the source also cuts off one-shot clips still playing on it.
        audioSource.Stop();
    }
    public bool IsPlaying() {
        return audioSource.isPlaying;
    }
}
