/*
 * Runs one round of play: spawns the chosen bird under Players, accumulates a time-based score
 * with a sound per point, and raises the terrain's scroll speed every AddSpeedGap points. Update
 * does scoring, label refresh and speed in that order, and does nothing while paused, which
 * PlayerController sets on a collision. The bird id and running total persist in the PlayerPrefs
 * keys CurBirdId and TotalScore.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game
{
    public class GameController : MonoBehaviour
    {

        [SerializeField]
        public List<GameObject> Birds = new List<GameObject>();

        //UI
        [SerializeField]
        public UILabel Score;
        [SerializeField]
        public UILabel ResultScore;
        [SerializeField]
        public UILabel TotalScore;
        
        [SerializeField]
        public GameObject ScoreGO;
        [SerializeField]
        public GameObject GeoDyn;
        [SerializeField]
        public GameObject Players;

        private float ScoreValue;
        [Range(0, 100)]
        [SerializeField]
        public int AddSpeedGap = 5;
        [Range(0, 100)]
        [SerializeField]
        public int AddSpeedValue = 1;
        private int SpeedLevel;

        //SE
        [SerializeField]
        public AudioSource ScoreSound;

        /// <summary>
        /// Seconds per point for each bird id, so bird 0 scores every 5 seconds and bird 3 every 2;
        /// ids 4 and up fall back to 0 in ScoreUpdate.
        /// </summary>
        private int[] ScoreRate= new int[] { 5, 4, 3, 2 };    // 五秒得一分

        //数据初始化
        private bool IsPaused; // 暂停状态
        private GeometryMove GeoMov; //地形控制组件
        /// <summary>
        /// Points already announced with ScoreSound; ScoreUpdate raises it by one per frame while
        /// the score is ahead.
        /// </summary>
        int AnnouncedScore;

        //返回菜单
        public void BackMenu()
        {
            SceneManager.LoadScene(0);
            // Time.timeScale is global and survives the scene load, so the 0 set by PauseGame
            // would otherwise keep deltaTime at zero.
            Time.timeScale = 1;
        }

        // Use this for initialization
        void Start()
        {
            // A stored id at or past Birds.Count is reset to 0 and saved back so the index stays
            // in range; an empty Birds list still throws.
            if (Birds.Count <= PlayerPrefs.GetInt("CurBirdId"))
            {
                PlayerPrefs.SetInt("CurBirdId", 0);
            }
            GameObject CurBird = GameObject.Instantiate(Birds[PlayerPrefs.GetInt("CurBirdId")]);
            CurBird.transform.position = Players.transform.position;
            CurBird.transform.parent = Players.transform;

            // 获取平滑移动地块的组件
            GeoMov = GeoDyn.GetComponent<GeometryMove>();

            SpeedLevel = 0;

            AnnouncedScore = 0;
        }

        // 受PauseGame控制的暂停状态
        public void Pause(bool IsPause)
        {
            IsPaused = IsPause;
        }

        // Update is called once per frame
        void Update()
        {
            if (IsPaused)
            {
                return;
            }
            ScoreUpdate();
            ShowScore();
            SpeedUpdate();
        }

        // 加速方法
        void SpeedUpdate()
        {
            // Level is score / AddSpeedGap in whole steps; with gap 5, score 7 gives level 1. A gap
            // of 0 throws on division.
            int SpeedLevelTmp = GetScore() / AddSpeedGap;
            // SpeedLevel rises by one per frame at most, so a score jump across several gaps adds
            // speed over successive frames.
            if (SpeedLevelTmp > SpeedLevel)
            {
                GeoMov.AddSpeed(AddSpeedValue);
                SpeedLevel++;
            }

        }

        //计算分数
        void ScoreUpdate()
        {
            if (ScoreRate.Length <= PlayerPrefs.GetInt("CurBirdId"))
            {
                PlayerPrefs.SetInt("CurBirdId", 0);
            }
            // At 30 fps with rate 5, each frame adds about 0.0067, reaching 1 after 5 seconds of
            // unpaused play.
            ScoreValue += Time.deltaTime / ScoreRate[PlayerPrefs.GetInt("CurBirdId")];
            if (GetScore() > AnnouncedScore)
            {
                ScoreSound.Play();
                AnnouncedScore++;
            }

        }

        //画面端广告调用的分数双倍方法
        public void DoubleScore()
        {
            // Doubles the fractional accumulator too; AnnouncedScore lags behind, so a point sound
            // then plays each frame until it catches up.
            ScoreValue = ScoreValue * 2;
        }

        //显示分数
        public void ShowScore()
        {
            int ShowValue = (int)ScoreValue;
            if (ShowValue > 0)
            {
                this.Score.text = ShowValue.ToString();
            }
        }

        //得到整数分数
        public int GetScore()
        {
            return (int)ScoreValue;
        }

        //显示结果分数
        public void ShowResultScore()
        {
            ResultScore.text = (GetScore() <= 0) ? "0" : GetScore().ToString();
        }

        //添加总分
        public void AddTotalScore()
        {
            int TotalScore= PlayerPrefs.GetInt("TotalScore");
            PlayerPrefs.SetInt("TotalScore", TotalScore+GetScore());
        }

        //添加双倍总分
        public void AddDoubleTotalScore()
        {
            int TotalScore = PlayerPrefs.GetInt("TotalScore");
            // Adds half the current score using integer division, so a score of 7 adds 3.
            PlayerPrefs.SetInt("TotalScore", TotalScore + GetScore()/2);
        }

        //显示累计总分
        public void ShowTotalScore()
        {
            int TotalScore = PlayerPrefs.GetInt("TotalScore");
            this.TotalScore.text = TotalScore.ToString();
        }

        //重开游戏
        public void RestartGame()
        {
            // GetSceneAt(0) indexes the currently loaded scenes rather than the build list, so
            // this reloads the first loaded scene by name.
            SceneManager.LoadScene(SceneManager.GetSceneAt(0).name);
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
}
