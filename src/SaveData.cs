/*
 * Keeps first-run and ad flags in PlayerPrefs and applies them to scene objects. Start seeds the
 * score key, lets loadbasicstuff destroy Arrow once the eSahm key exists, and lets CheckAdsState
 * either destroy obj1 and obj2 or write the default flag and ask AdManager to load ads. menuScript
 * calls these again when menus and rounds begin.
 */
using UnityEngine;
using UnityEngine.UI;
using EZCameraShake;

public class SaveData : MonoBehaviour {

    public static SaveData Instance { get; set; }
    [SerializeField]
    public int Score;

    private string filename;
    private string filename2;

    public float ABC;

    public GameObject Arrow;
    public GameObject obj1;
    public GameObject obj2;

    void Awake()
    {
        Instance = this;
    }

    void Start () {
        CheckScore();
        loadbasicstuff();
        CheckAdsState();
    }


    public void CheckScore()
    {
        
        if (!PlayerPrefs.HasKey ("score"))
        {
            PlayerPrefs.SetInt("score",0);
        }
      
    }


    public void loadbasicstuff()
    {
        // On a first run Start only writes the key, so Arrow survives until menuScript.StartGame
        // calls this method again.
        if (PlayerPrefs.HasKey("eSahm"))
        {
            Destroy(Arrow);
        }
        else
        {
            PlayerPrefs.SetInt("eSahm", 1);
        }
    }


    public void CheckAdsState(){
        // A missing key reads as an empty string, so it takes the else branch.
        if(PlayerPrefs.GetString("a5barElE3laneh")=="tamamyabasha"){
            RemoveAdsInstant();
        }
        else{
            PlayerPrefs.SetString("a5barElE3laneh","ehelkalam");
            AdManager.Instance.loadADS();
        }
    }


    /// <summary>
    /// The stored value makes every later CheckAdsState call remove the objects too.
    /// </summary>
    public void SaveBoughtADS(){
        RemoveAdsInstant();
        PlayerPrefs.SetString("a5barElE3laneh","tamamyabasha");

    }

    void RemoveAdsInstant(){
        Destroy(obj1);
        Destroy(obj2);
    }
}
