/*
 * Sets up the menu: caps the frame rate at 30, stores NoGyro so PlayerController steers by touch,
 * shows the stored total with a crown for its tier, and starts play with the selected bird id
 * saved.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Game;

public class StartGame : MonoBehaviour
{
    //显示总分
    [SerializeField]
    public UILabel TotalScore;

    [SerializeField]
    public GameObject BirdCtrl;
    [SerializeField]
    public GameObject Crown1;
    [SerializeField]
    public GameObject Crown2;
    [SerializeField]
    public GameObject Crown3;
    [SerializeField]
    public int Crown1Score;
    [SerializeField]
    public int Crown2Score;
    [SerializeField]
    public int Crown3Score;

    // Use this for initialization
    void Start()
    {
        Application.targetFrameRate = 30;
        PlayerPrefs.SetString("Controller", "NoGyro");
        int TotalScore= PlayerPrefs.GetInt("TotalScore");
        this.TotalScore.text = "Your score " + TotalScore;

        //最高分显示奖杯
        if(TotalScore>=Crown1Score&& TotalScore < Crown2Score)
        {
            Crown1.SetActive(true); Crown2.SetActive(false); Crown3.SetActive(false);
        }
        else if(TotalScore >= Crown2Score && TotalScore < Crown3Score)
        {
            Crown1.SetActive(false); Crown2.SetActive(true); Crown3.SetActive(false);
        }
        else if (TotalScore >= Crown3Score)
        {
            Crown1.SetActive(false); Crown2.SetActive(false); Crown3.SetActive(true);
        }

            


    }

    //开始游戏
    public void StartTestScene()
    {
        //计算当前小鸟ID
        int CurBird = BirdCtrl.GetComponent<BirdController>().GetBirdId();
        // CurBirdId is the key GameController reads to pick which bird to spawn.
        PlayerPrefs.SetInt("CurBirdId", CurBird);

        SceneManager.LoadScene(1);

    }

    private void OnApplicationPause(bool pause)
    {
       
        if (pause)
        {
            Vungle.onPause();
        }
        else
        {
            Vungle.onResume();
        }
    }
}
