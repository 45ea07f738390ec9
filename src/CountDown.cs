using UnityEngine;

public class CountDown : MonoBehaviour {

    [SerializeField]
    public AudioSource BGM;

	// Use this for initialization
	void Start () {
        // Time-driven gameplay stays frozen until UnPause restores normal time.
        Time.timeScale = 0;
	}

    /// <summary>
    /// 这个方法是作为倒数完之后 调用的事件
    /// </summary>
    public void UnPause()
    {
        BGM.Play();
        Time.timeScale = 1;
    }
}
