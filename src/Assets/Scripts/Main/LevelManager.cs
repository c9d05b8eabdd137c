using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    public static LevelManager access;

    // 当前地图名，即场景名（Earth / MBE）
    public string MapName;

    public bool hasLevelStarted;
    public bool hasGameOver;

    // 禅模式
    public bool Zenmode;

    private void Awake ()
    {
        access = this;
        MapName = SceneManager.GetActiveScene ().name;
        // 暂停菜单中重新开始时恢复时间
        Time.timeScale = 1;
    }

    private void Start ()
    {
        EventDispatcher.access.addEventHandler ("LevelStart", LevelStart);
    }

    private void LevelStart (params object[] arg)
    {
        hasLevelStarted = true;
    }

    // 游戏结束，只广播一次
    public void GameOver ()
    {
        if (hasGameOver)
            return;
        hasGameOver = true;
        EventDispatcher.access.sendMessage ("GameOver");
    }

    // 暂停：时间停止
    public void GamePause ()
    {
        Time.timeScale = 0;
        EventDispatcher.access.sendMessage ("GamePause");
    }

    // 恢复
    public void GameResume ()
    {
        Time.timeScale = 1;
        EventDispatcher.access.sendMessage ("GameResume");
    }
}
