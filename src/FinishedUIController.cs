/*
 * Runs each time the results panel is enabled. It shows the round score, adds it to the total and
 * shows the new total. The double-score button is enabled only when Vungle reports that an ad is
 * available.
 */
using UnityEngine;

public class FinishedUIController : MonoBehaviour {

    [SerializeField]
    public GameObject GameCtrl;
    [SerializeField]
    public UIButton NguiDoubleScore;
    private bool IsAddScore;

    void Start() {
        IsAddScore = false;
    }

    void OnEnable()
    {
        
        // Availability is checked again on every enable, so the button state follows the current
        // ad state.
        if (Vungle.isAdvertAvailable())
        {
            NguiDoubleScore.SetState(UIButtonColor.State.Normal, true);
            NguiDoubleScore.gameObject.GetComponent<BoxCollider>().enabled = true;
            GameCtrl.GetComponent<Game.GameController>().ShowResultScore();
            GameCtrl.GetComponent<Game.GameController>().AddTotalScore();
            GameCtrl.GetComponent<Game.GameController>().ShowTotalScore();           
        }
        else
        {
            NguiDoubleScore.SetState(UIButtonColor.State.Disabled, true);
            NguiDoubleScore.gameObject.GetComponent<BoxCollider>().enabled = false;
            // Both branches update the scores the same way. Only the button state differs between
            // them.
            GameCtrl.GetComponent<Game.GameController>().ShowResultScore();
            GameCtrl.GetComponent<Game.GameController>().AddTotalScore();
            GameCtrl.GetComponent<Game.GameController>().ShowTotalScore();
            IsAddScore = true;
        }
    }
}
