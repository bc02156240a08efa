using UnityEngine;

/// <summary>
/// The time bonus clock: shown when the count reaches the next clock, it hides by itself after
/// menuScript.TimeToRemoveClock seconds. Tapped while shown, it gives the player 10 more seconds.
/// </summary>
public class Clock : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
        CancelInvoke("Hide");
        Invoke("Hide", menuScript.Instance.TimeToRemoveClock);
    }

    public void Hide()
    {
        CancelInvoke("Hide");
        gameObject.SetActive(false);
    }

    void OnMouseDown()
    {
        Timer.Instance.AddTime();
        menuScript.Instance.TimeTextToGreen();
        // Keeps the timer from recolouring the time for a moment, so the green shows.
        menuScript.Instance.DontColorTime = true;
        Invoke("ColorTimeAgain", 1);
        Hide();
    }

    void ColorTimeAgain()
    {
        menuScript.Instance.DontColorTime = false;
    }
}
