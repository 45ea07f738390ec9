/*
 * Offers a rewarded ad that doubles the round's score. PlayAd disables the double-score button,
 * subscribes AddScore to the ad-finished event and starts the ad. When the ad finishes, AddScore
 * doubles the round and total scores only for a completed view, then unsubscribes itself.
 */
using UnityEngine;

public class AdController : MonoBehaviour
{
    [SerializeField]
    public GameObject GameCtrl;
    [SerializeField]
    public UIButton DoubleScore;

    void Start()
    {

    }

    void AddScore(AdFinishedEventArgs adResult)
    {
        if (adResult.IsCompletedView) {
            GameCtrl.GetComponent<Game.GameController>().DoubleScore();
            GameCtrl.GetComponent<Game.GameController>().ShowResultScore();
            GameCtrl.GetComponent<Game.GameController>().AddDoubleTotalScore();
            GameCtrl.GetComponent<Game.GameController>().ShowTotalScore();
            // The button stays disabled after a completed view, so the score can be doubled only
            // once.
            DoubleScore.SetState(UIButtonColor.State.Disabled, true);
            DoubleScore.gameObject.GetComponent<BoxCollider>().enabled = false;
        }
        // Unsubscribing on every outcome, skipped views included, stops a later ad from running
        // this handler again.
        Vungle.onAdFinishedEvent -= AddScore;
    }

    public void PlayAd()
    {
        Vungle.onAdFinishedEvent += AddScore;
        DoubleScore.SetState(UIButtonColor.State.Disabled, true);
        DoubleScore.gameObject.GetComponent<BoxCollider>().enabled = false;
        Vungle.playAd(true, string.Empty, 6);
    }
}
