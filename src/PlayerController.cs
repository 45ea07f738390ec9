/*
 * Controls the spawned bird: looks up scene objects by name, lifts the terrain speed by
 * BirdMoveSpeed, and each frame checks bounds and applies jump and sideways input. BirdStatus
 * moves between flying, jumping and hitted; the first collision while flying or jumping sets
 * hitted, plays the hit sound and a delayed death sound, and pauses both GeometryMove and
 * GameController. Leaving the play area shows the finished panel once. Sideways input comes from
 * keys, from the gyroscope when the Controller preference is Gyro, and from touch drags otherwise.
 */
using UnityEngine;
using Game;

public class PlayerController : MonoBehaviour {

    [SerializeField]
    public GameObject FinshedUI;
    [SerializeField]
    public GameObject GeoMov;
    [SerializeField]
    public GameObject GameCtrl;
    [Range(0, 40)]
    [SerializeField]
    public float BirdMoveSpeed;
    [Range(0, 300)]
    [SerializeField]
    public int JumpForce=230;
    [SerializeField]
    [Range(0, 9)]
    public int JumpAnimSpeed =3;

    //Audios
    [SerializeField]
    public AudioSource HitSound;
    [SerializeField]
    public AudioSource DeadSound;
    [SerializeField]
    public AudioSource FlySound;
    [SerializeField]
    public AudioSource GameOverSound;



    //Animator
    Animator BirdAnim;
    AnimatorStateInfo BirdAnimState;
    Rigidbody BirdRigi;

    //陀螺仪 
    Gyroscope gyro;
    bool gyroInfo;// judge the device surpport gyro
    Vector3 InitGyroEuler;    //初始欧拉角度 x ,y ,z
    float Angle;//Unity 世界坐标中z轴与对象的自身坐标中z轴的夹角。
    //注意顺时针为0到180°。逆时针为0到-180°
    Quaternion AngleQuaternion; //用于转化欧拉角的变量

    //速度变量
    float BirdSpeed;
    //触摸开始的移动坐标
    Vector2 TouchStartPosition;
    string BirdStatus;
    bool IsFinished;//防止画面出界后多次触发结束画面

    // Use this for initialization
    void Start () {
        // The serialized references are replaced by lookups of fixed object names, so those
        // objects must exist in the scene.
        FinshedUI = GameObject.Find("UIFinished");
        GeoMov = GameObject.Find("GeometryDynamic");
        GameCtrl = GameObject.Find("GameController");
        HitSound = GameObject.Find("HitSound").GetComponent<AudioSource>();
        DeadSound= GameObject.Find("DeadSound").GetComponent<AudioSource>();
        FlySound= GameObject.Find("FlySound").GetComponent<AudioSource>();
        GameOverSound = GameObject.Find("GameOverSound").GetComponent<AudioSource>();

        //陀螺仪初始化
        gyroInfo=SystemInfo.supportsGyroscope;
        FinshedUI.SetActive(false);
        gyro = Input.gyro;
        if (gyroInfo)
        {
            gyro.enabled = true;
        }
        GeoMov.GetComponent<GeometryMove>().AddSpeed(BirdMoveSpeed);  //鸟类按设定移动速度整体设置地块的移动速度 

        // The attitude at spawn is the baseline that sideways tilt is measured against.
        InitGyroEuler = gyro.attitude.eulerAngles;

        BirdAnim = gameObject.GetComponent<Animator>();
        BirdRigi = gameObject.GetComponent<Rigidbody>();
        BirdStatus = "flying";
    }
    // Update is called once per frame
    void Update () {
        BirdSpeed = BirdRigi.velocity.magnitude;
        CheckOutOfRange();
        InputCtrl();
    }

    //检测出界
    void CheckOutOfRange()
    {
        // The play area is y 1 to 13 and x -6 to 6; outside it the finish steps run only once,
        // guarded by IsFinished.
        if (transform.position.y < 1 || transform.position.y>13 || transform.position.x<-6 || transform.position.x>6)
        {
            if (IsFinished)
            {
                return;
            }
            //动画复原
            BirdAnim.Play("flying");
            
            if (BirdStatus != "hitted") BirdStatus = "flying";
            ShowFinshedUI();
            GameOverSound.Play();
        }
    }


    //键盘按键和陀螺仪操作
    void InputCtrl()
    {
        if (BirdStatus == "hitted")
        {//死亡状态下按键无效
            return;
        }
        // Each jump calls Sleep before adding JumpForce upward, raises the animator speed to
        // JumpAnimSpeed and sets status to jumping; a touch release does the same further down.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            //空格模拟跳跃
            gameObject.transform.GetComponent<Rigidbody>().Sleep();
            gameObject.transform.GetComponent<Rigidbody>().AddForce(Vector3.up * JumpForce);
            BirdAnim.speed = JumpAnimSpeed;
            FlySound.Play();
            BirdStatus = "jumping";
        }
        else
        {
            // Once the body slows below 1 unit per second, as near the top of a jump, the bird
            // returns to flying at normal animation speed.
            if (BirdSpeed < 1.0f)
            {
                BirdAnim.speed = 1;
                BirdStatus = "flying";
            }
        }
            if (Input.GetKey(KeyCode.A))
        { //A固定向左移动
            this.transform.Translate(Vector3.left * Time.deltaTime * 2);
        }

        if (Input.GetKey(KeyCode.D))
        {
            this.transform.Translate(Vector3.right * Time.deltaTime * 2);
        }


        if ( PlayerPrefs.GetString("Controller")== "Gyro" )
        { // 确定为陀螺仪操作


            // A yaw change from the baseline between 180 and 345 degrees moves left and one
            // between 15 and 180 moves right; anything else, negative changes included, does
            // nothing, so a change of 20 moves right.
            if ((gyro.attitude.eulerAngles.y - InitGyroEuler.y) < 345)
            {//大於15度 45<360  180度角分界
                if ((gyro.attitude.eulerAngles.y - InitGyroEuler.y) > 180)
                {
                    this.transform.Translate(Vector3.left * Time.deltaTime * 2);
                }
            }
            if ((gyro.attitude.eulerAngles.y - InitGyroEuler.y) > 15)
            {//大於15度 45>15
                if ((gyro.attitude.eulerAngles.y - InitGyroEuler.y) < 180)
                {
                    this.transform.Translate(Vector3.right * Time.deltaTime * 2);
                }
            }
            
        }
        else
        {//不能判定为陀螺仪操作，触摸滑动左右移动
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    
                    // The start point is kept for the whole drag, so a finger held left of where
                    // it began moves the bird left on every Moved frame.
                    TouchStartPosition = Input.GetTouch(0).position;
                }

            }

            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {

                    // A drift of more than one pixel from the start decides the direction.
                    if (Input.GetTouch(0).position.x < (TouchStartPosition.x - 1.0f))
                    { //向左移动
                        this.transform.Translate(Vector3.left * Time.deltaTime * 2);
                    }

                    if (Input.GetTouch(0).position.x > (TouchStartPosition.x + 1.0f))
                    {
                        this.transform.Translate(Vector3.right * Time.deltaTime * 2);
                    }
                }

            }
        }

        if (Input.touchCount > 0)
        {
            // Lifting the finger jumps, and the return skips the slow-body check below so the
            // status stays jumping this frame.
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                //触摸抬起时跳跃
                gameObject.transform.GetComponent<Rigidbody>().Sleep();
                gameObject.transform.GetComponent<Rigidbody>().AddForce(Vector3.up * JumpForce);
                BirdAnim.speed = JumpAnimSpeed;
                FlySound.Play();
                BirdStatus = "jumping";
                return;
            }
        }

        //确认无跳跃操作
        if (BirdSpeed < 1.0f)
        {
            BirdAnim.speed = 1;
            BirdStatus = "flying";
        }

    }

    void OnGUI()
    {
        GUIStyle style = new GUIStyle();
        style.fontSize = 30;
    }

    void OnCollisionEnter(Collision collision)
    {
        // Only the first hit counts: once status is hitted, later collisions and all input are
        // ignored.
        if ((BirdStatus == "flying") || (BirdStatus == "jumping"))
        {
            BirdAnim.Play("hit");
            HitSound.Play();
            // The death sound is scheduled one second after the hit on the audio DSP clock.
            DeadSound.PlayScheduled(AudioSettings.dspTime + 1);
            BirdStatus = "hitted";
            GeoMov.GetComponent<GeometryMove>().Pause(true);
            GameCtrl.GetComponent<GameController>().Pause(true);
        }

    }



    void ShowFinshedUI()
    {
        FinshedUI.SetActive(true);
        IsFinished = true;
    }

}
