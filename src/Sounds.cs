/*
 * Plays a random one of seven clips on the attached AudioSource, or the separate golds clip.
 * Consecutive random picks never repeat, because the last pick is kept in a static field. Instance
 * is set in Start, so callers that run earlier see null.
 */
using UnityEngine;

public class Sounds : MonoBehaviour {

    public static Sounds Instance{ get; set; }

    public AudioClip music1;
    public AudioClip music2;
    public AudioClip music3;
    public AudioClip music4;
    public AudioClip music5;
    public AudioClip music6;
    public AudioClip music7;

    public AudioClip golds;

    private int musicNum;
    /// <summary>
    /// Shared by every tissue, so each pull avoids the sound of the one before it.
    /// </summary>
    private static int oldNum = 1;

	// Use this for initialization
	void Start () {
	    Instance = this;
	}
	


    public void PlayRandomSound()
    {
        RandomizeSound();
        GetComponent<AudioSource>().Play();
    }

    public void playGoldSound()
    {
        // This replaces the clip, and PlayRandomSound sets its own clip again before playing.
        GetComponent<AudioSource>().clip = golds;
        GetComponent<AudioSource>().Play();
    }

    

    void RandomizeSound()
    {
        do
        {
            // The integer Random.Range excludes its upper bound, so this gives 1 to 7. It redraws
            // until the result differs from oldNum; with oldNum 3, six values remain.
            musicNum = Random.Range(1, 8);
        } while (musicNum == oldNum);
        if (musicNum == 1)
        {
            GetComponent<AudioSource>().clip = music1;
        }
        else if (musicNum == 2)
        {
            GetComponent<AudioSource>().clip = music2;
        }
        else if (musicNum == 3)
        {
            GetComponent<AudioSource>().clip = music3;
        }
        else if (musicNum == 4)
        {
            GetComponent<AudioSource>().clip = music4;
        }
        else if (musicNum == 5)
        {
            GetComponent<AudioSource>().clip = music5;
        }
        else if (musicNum == 6)
        {
            GetComponent<AudioSource>().clip = music6;
        }
        else if (musicNum == 7)
        {
            GetComponent<AudioSource>().clip = music7;
        }

        // Recorded after the clip is chosen, so the next call excludes this number.
        oldNum = musicNum;
    }
}
