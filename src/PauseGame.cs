/*
 * Stops the music and freezes game time whenever this panel is enabled.
 */
using UnityEngine;

public class PauseGame : MonoBehaviour
{
    [SerializeField]
    public AudioSource BGM;

    // 面板开启的时候游戏会暂停
    void OnEnable()
    {
        BGM.Stop();
        Time.timeScale = 0;
    }

    void OnDisable()
    {

    }
}
