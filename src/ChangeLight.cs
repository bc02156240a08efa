using UnityEngine;

/// <summary>
/// Each call plays the attached sound and moves to the next of three states: this Light alone, blue
/// alone, then red alone.
/// </summary>
public class ChangeLight : MonoBehaviour
{
    public GameObject blue, red;
    /// <summary>
    /// Starting at 2 makes the first call show blue, then red, then the Light.
    /// </summary>
    private int Number = 2;
    public void ChangeLighty()
    {
        GetComponent<AudioSource>().Play();
        if (Number == 1)
        {
             GetComponent<Light>().enabled=true;
            blue.gameObject.SetActive(false);
            red.gameObject.SetActive(false);
        }
        else if (Number == 2 )
        {
            GetComponent<Light>().enabled =false;
            blue.gameObject.SetActive(true);
            red.gameObject.SetActive(false);
        }
        else if(Number == 3)
        {
            GetComponent<Light>().enabled =false;
            blue.gameObject.SetActive(false);
            red.gameObject.SetActive(true);
            // Reset to 0 so the increment below brings it back to 1.
            Number =0;
        }
        Number++;
    }

}
