using UnityEngine;

/// <summary>
/// The time bonus clock: shown when the count reaches the next clock, it hides by itself after
/// menuScript.TimeToRemoveClock seconds. Tapped while shown, it gives the player 10 more seconds.
/// </summary>
public class Clock : MonoBehaviour
{
    public void Enabley()
    {
        gameObject.SetActive(true);
        CancelInvoke("Disabley");
        Invoke("Disabley", menuScript.Instance.TimeToRemoveClock);
    }

    public void Disabley()
    {
        CancelInvoke("Disabley");
        gameObject.SetActive(false);
    }

    void OnMouseDown()
    {
        Timer.Instance.AddTime();
        menuScript.Instance.TimeTextToGreen();
        // Keeps the timer from recolouring the time for a moment, so the green shows.
        menuScript.Instance.DontColorTime = true;
        Invoke("ColorTimeAgain", 1);
        Disabley();
    }

    void ColorTimeAgain()
    {
        menuScript.Instance.DontColorTime = false;
    }
}
