/*
 * Shows a randomly chosen frame sequence on a RawImage for as long as a sound keeps playing.
 * PlayGif turns the Canvas on and picks a sequence. Each Update then shows the frame that matches
 * the elapsed time. When SoundsManager reports silence, StopGif hides the Canvas and stops the
 * sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class GifsController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts can reach this component without holding a reference; if
    /// several instances wake, the last one wins.
    /// </summary>
    public static GifsController Instance;
    [SerializeField] private Texture2D[] gif1;
    [SerializeField] private Texture2D[] gif2;
    [SerializeField] private Texture2D[] gif3;
    [SerializeField] private Texture2D[] gif4;
    [SerializeField] private Texture2D[] gif5;
    [SerializeField] private Texture2D[] gif6;
    private Texture2D[] playingGif;
    [SerializeField] private int fps = 12;
    private int index;
    private float cumulativeTime;
    [SerializeField] private RawImage player;
    private bool playing;
    private int gifcount = 8;

    // Awake function is called by Unity to initialize variables.
    // It is like the constructor for the MonoBehavior
    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        if(!playing) { return; }

        cumulativeTime += Time.deltaTime;

        // The frame comes from total elapsed time rather than a per-update counter, so the
        // animation speed does not depend on the frame rate; at fps 12 after 1.5 s this gives 18,
        // which with 10 frames wraps to index 8.
        index = (int)(cumulativeTime*fps)%playingGif.Length;

        player.texture = playingGif[index];

        if (!SoundsManager.Instance.IsPlaying())
        {
            StopGif();
        }
    }

    public void PlayGif(int gif = 0)
    {
        GetComponent<Canvas>().enabled = true;
        playing = true;
        index = 0;
        cumulativeTime = 0;

        // Random.Range on ints leaves out the upper bound, so this yields 1 to 8; 7 and 8 fall to
        // default, which makes gif1 three times as likely as each other sequence.
        gif = Random.Range(1, gifcount+1);

        switch (gif)
        {
            case 1:
                playingGif = gif1;
                player.texture = gif1[0];
                break;
            case 2:
                playingGif = gif2;
                player.texture = gif2[0];
                break;
            case 3:
                playingGif = gif3;
                player.texture = gif3[0];
                break;
            case 4:
                playingGif = gif4;
                player.texture = gif4[0];
                break;
            case 5:
                playingGif = gif5;
                player.texture = gif5[0];
                break;
            case 6:
                playingGif = gif6;
                player.texture = gif6[0];
                break;
            default:
                playingGif = gif1;
                player.texture = gif1[0];
                break;
        }
    }

    public void StopGif()
    {
        GetComponent<Canvas>().enabled = false;
        playing = false;
        // Also stops the sound, so a direct call ends the picture and the audio together.
        SoundsManager.Instance.StopPlay();
    }
}
