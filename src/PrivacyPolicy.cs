/*
 * Opens the privacy policy document in the device's browser.
 */
using UnityEngine;

public class PrivacyPolicy : MonoBehaviour {

    public void Open()
    {
       Application.OpenURL("https://docs.google.com/document/d/EXAMPLE_DOCUMENT_ID/edit?usp=sharing");
        
    }
}
