/*
 * Drives a bird-selection screen where each bird has a score needed to unlock it. The selected
 * bird comes from the Birds object's x position. Every frame, StartBtn is shown if the saved total
 * score reaches that bird's threshold, otherwise CantStartBtn is shown.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Game
{
    public class BirdController : MonoBehaviour
    {
        [SerializeField]
        private GameObject Birds;
        [SerializeField]
        private GameObject StartBtn;
        [SerializeField]
        private GameObject CantStartBtn;
        [SerializeField]
        public List<int> BirdsUnlock = new List<int>();
        [SerializeField]
        public List<UILabel> UnlockLabel = new List<UILabel>();

        void Start()
        {
            for (int i = 0; i < BirdsUnlock.Count; i++)
            {
                // UnlockLabel must have at least as many entries as BirdsUnlock.
                UnlockLabel[i].text = "Score " + BirdsUnlock[i] + " Unlock";
            }
        }

        void Update()
        {
            // For a bird beyond the list, the buttons keep their last state.
            if (BirdsUnlock.Count <= GetBirdId())
            {
                return;
            }

            if (BirdsUnlock[GetBirdId()] <= GetTotalScore())
            {
                SetStartBtn(true);
            }
            else
            {
                SetStartBtn(false);
            }
        }

        private void SetStartBtn(bool IsActive)
        {
            StartBtn.SetActive(IsActive);
            CantStartBtn.SetActive(!IsActive);
        }

        public int GetBirdId()
        {
            // Birds are spaced 0.9 units apart and the sign is dropped. For example, x = -1.8
            // gives -2, which becomes 2.
            return Mathf.Abs(Mathf.RoundToInt(Birds.transform.position.x / 0.9f));
        }

        private int GetTotalScore()
        {
            // GetInt returns 0 when no total has been saved yet.
            return PlayerPrefs.GetInt("TotalScore");
        }

    }
}
