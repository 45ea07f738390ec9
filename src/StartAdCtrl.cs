/*
 * Shows the ad button only while the Vungle SDK reports an ad ready, and rewards a fully watched
 * ad with 10 points on the stored total.
 */
using UnityEngine;

public class StartAdCtrl : MonoBehaviour {

    [SerializeField]
    public UILabel TotalScore;
    [SerializeField]
    public GameObject AdsBtn;
    [SerializeField]
    public GameObject AdsLabel;

    // Use this for initialization
    void Start() {
        
        AdsBtn.SetActive(false);
        AdsLabel.GetComponent<UILabel>().color = Color.gray;
        Vungle.init("YOUR_VUNGLE_APP_ID", null, string.Empty);
        
    }

    private void Update()
    {
        // Checked every frame, so the button follows availability as it changes.
        if (Vungle.isAdvertAvailable())
        {
            AdsBtn.SetActive(true);
            AdsLabel.GetComponent<UILabel>().color = new Color(0,255,0,255);
        }
        else {
            AdsBtn.SetActive(false);
            AdsLabel.GetComponent<UILabel>().color = Color.gray;
        }
    }

    void AddScore(AdFinishedEventArgs adResult)
    {
        if (adResult.IsCompletedView)
        {//获得广告奖励
            PlayerPrefs.SetInt("TotalScore", PlayerPrefs.GetInt("TotalScore") + 10);
            TotalScore.text = "Your score " + PlayerPrefs.GetInt("TotalScore");
        }
        Vungle.onAdFinishedEvent -= AddScore;
    }
    
    public void PlayAd()
    {
        // Removing before adding keeps a single subscription however often the button is pressed;
        // AddScore unsubscribes itself, so each play pays out at most once.
        Vungle.onAdFinishedEvent -= AddScore;
        Vungle.onAdFinishedEvent += AddScore;
        Vungle.playAd(true, string.Empty, 6);
    }

}
