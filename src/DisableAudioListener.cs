/*
 * Toggles global audio with AudioListener.pause and tracks the state in SoundEnabled. The
 * musicLogo image is set to 0.5 alpha while muted and 0.9 while sound is on.
 */
using UnityEngine;
using UnityEngine.UI;
public class DisableAudioListener : MonoBehaviour
{
    public Image musicLogo;
    /// <summary>
    /// Starts true, so the first ChangeSoundState call mutes.
    /// </summary>
    private bool SoundEnabled = true;

    void DisableSound() {
        // AudioListener.pause pauses all audio in the scene, not just this object.
        AudioListener.pause = true;
        SoundEnabled = false;
        musicLogo.GetComponent<Image>().color = new Color(0, 0f, 0f);
        
        Color whiteWithAlpha = new Color(255f, 255f, 255f);
        whiteWithAlpha.a = 0.5f;
        musicLogo.GetComponent<Image>().color = whiteWithAlpha;

    }
    void EnableSound() {
        AudioListener.pause = false;
        SoundEnabled = true;

        Color whiteWithAlpha = new Color(255f, 255f, 255f);
        whiteWithAlpha.a =  0.9f;
        musicLogo.GetComponent<Image>().color = whiteWithAlpha;
    }

    public void ChangeSoundState() {
        if (SoundEnabled) {
            DisableSound();
        } else {
            EnableSound();
        }
    }

}
