/*
 * Runs the two-minute round countdown and ends the round. StartTimer waits one second, then
 * SetSecond shows 1:59 and starts a tick every second. CountDownSecond updates the units and tens
 * digit labels and carries into the minute label. When time runs out it records a new top score,
 * shows the game-over panel and stops pedestrian spawning.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public static UIManager _instance;
    private Player_Control playerCs;
    public GameObject gameOverPanel;
    public GameObject timer;
    public Text timeSecond_Text;
    public Text timeSScond_Text;
    public Text timeMinute_Text;
    private int timeSecond;
    /// <summary>
    /// The initial 2 is never shown, because SetSecond sets the minute to 1 before the first
    /// display.
    /// </summary>
    private int timeMinute = 2;
    private void Awake()
    {
        _instance = this;
    }
    private void Start()
    {
        playerCs = GameObject.Find("Player").transform.GetComponent<Player_Control>();
    }
    void Update()
    {

    }
    void SetSecond()
    {
        timeMinute = 1;
        timeSecond = 59;
        timeSecond_Text.text = (timeSecond % 10) + "";
        timeSScond_Text.text = (timeSecond / 10) + "";
        timeMinute_Text.text = timeMinute + "";//倒计时
        InvokeRepeating("CountDownSecond", 1, 1);
    }
    void CountDownSecond()
    {
        // InvokeRepeating is never cancelled, so after the round ends every later tick returns
        // here.
        if (timeMinute == 0 && timeSecond == 0)//关闭
        {
            return;
        }
        timeSecond--;
        // The minute carries when seconds reach 0. For example, at 1:01 the next tick sets minute
        // 0 and seconds 60 and shows 00. One second later SubTimeMinute shows the 0 and the next
        // tick shows 59.
        if (timeSecond == 0)//跳分
        {
            if (timeMinute == 0)
            {
                timeSecond_Text.text = 0 + "";
                timeSScond_Text.text = 0 + "";
                print("时间到");
                GoManager._instance.ShowInertAd();
                // Only a strictly higher count replaces and saves the top score.
                if (playerCs.takeCount > AllManager.topScore)
                {
                    AllManager.topScore = playerCs.takeCount;
                    GoManager._instance.SaveJson();
                }
                gameOverPanel.GetComponent<GameOverPanel>().takeCountLabel.text = playerCs.takeCount + "人";
                gameOverPanel.SetActive(true);
                playerCs.playerMsguUIPanel.SetActive(false);
                playerCs.joystick.SetActive(false);
                // Stops the pedestrian spawning coroutine running on GoManager.
                GoManager._instance.StopAllCoroutines();
                AudioManager._instance.GameWinMusic_Play();
            }
            else
            {
                timeMinute--;
                Invoke("SubTimeMinute", 1);
                timeSecond_Text.text = 0 + "";
                timeSScond_Text.text = 0 + "";
                timeSecond = 60;
            }

        }
        else
        {
            timeSecond_Text.text = (timeSecond % 10) + "";
            timeSScond_Text.text = (timeSecond / 10) + "";
        }

    }
    void SubTimeMinute()
    {
        timeMinute_Text.text = timeMinute + "";
    }
    //在开始游戏之后一秒开始计时
    public void StartTimer()
    {
        Invoke("SetSecond", 1);
    }
}
