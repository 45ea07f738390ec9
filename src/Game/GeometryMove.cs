/*
 * Scrolls every child block toward negative z and recycles any block that passes -BlockSpace to
 * the far end of the row, asking it to rebuild through a ResetSteps message. GameController and
 * PlayerController raise the speed through AddSpeed; Pause halts scrolling.
 */
using UnityEngine;

namespace Game
{
    public class GeometryMove : MonoBehaviour
    {
        [SerializeField]
        public Transform Player;

        [SerializeField]
        [Range(0, 100)]
        public float InitSpeed = 5.0f;
        [Range(0, 999)]
        [SerializeField]
        public int BlockSpace = 70;
        [Range(0, 10)]
        [SerializeField]
        public int BlockCount = 3;

        //地形移动速度
        private float Speed;
        private float ScoreValue;
        private bool IsPaused;

        void Start()
        {
            // Start overwrites Speed, so any AddSpeed call that runs before it is lost.
            Speed = InitSpeed;
            IsPaused = false;
        }

        //受PauseGame脚本影响的暂停状态
        public void Pause(bool IsPause)
        {
            IsPaused = IsPause;
        }

        //加速函数，在GameController中被调用
        public void AddSpeed(float speed)
        {
            Speed += speed;
        }
        // Update is called once per frame
        void Update()
        {
            if (IsPaused)
            {
                return;
            }
            MoveBlocks();
        }

        //移动地块
        void MoveBlocks()
        {
            foreach (Transform tran in transform)
            {
                tran.Translate(Vector3.forward * Time.deltaTime * -Speed);
                if (tran.position.z < -BlockSpace)
                {//z轴上超出范围后归位
                    // Moves forward BlockSpace times BlockCount along the block's own axis;
                    // unrotated, with 70 and 3, a block at z -71 moves to 139.
                    tran.Translate(Vector3.forward * BlockSpace * BlockCount);

                    //移动到前面之后，要进行重布局
                    tran.gameObject.SendMessage("ResetSteps", null, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
