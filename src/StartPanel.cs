/*
 * Drives the start menu. Start shows the saved name and top score, and the arrow buttons cycle the
 * player's colour through AllManager.colorArr. The start button stores and saves the name, hides
 * this panel, then starts the countdown, the player and pedestrian spawning.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartPanel : MonoBehaviour
{
    public static StartPanel _instance;
    public GameObject settingPanel;
    public Transform player;
    private Player_Control playerCs;
    public AudioSource bgMusic;//背景音效
    public InputField nameInputFile;
    [HideInInspector]
    public bool isStartGame;
    public Text topScoreLabel;
    private void Awake()
    {
        _instance = this;
    }
    void Start()
    {
        nameInputFile.text = AllManager.playerName + "";
        playerCs = player.GetComponent<Player_Control>();
        topScoreLabel.text = AllManager.topScore + "";
    }
    void Update()
    {

    }
    public void OnSettingButton()
    {
        AudioManager._instance.ButtonAudio_Play();
        settingPanel.SetActive(true);
    }

    public void OnStartGameButton()
    {
        AudioManager._instance.ButtonAudio_Play();
        // An empty name field stores a fixed default name instead.
        if (nameInputFile.text.Equals(string.Empty))
        {
            AllManager.playerName = "游客";
        }
        else
        {
            AllManager.playerName = nameInputFile.text;
        }
        // Writes the chosen name together with the current top score.
        GoManager._instance.SaveJson();
        isStartGame = true;
        gameObject.SetActive(false);
        UIManager._instance.timer.SetActive(true);
        UIManager._instance.StartTimer();
        playerCs.nameLabel.text=AllManager.playerName+"";
        // Looks up the same Player_Control component that playerCs already holds.
        player.GetComponent<Player_Control>().PalyerStart();
        playerCs.playerMsguUIPanel.SetActive(true);
        GoManager._instance.StartCeratePedestrianTimer();//开始生成行人
        print("开始游戏");
    }

    public void OnLeftSelectColorButton()
    {
        AudioManager._instance.ButtonAudio_Play();
        // Wraps around: with 5 colours, pressing left at index 0 goes to 4, then 3.
        if (playerCs.colorIndex == 0)
        {
            playerCs.colorIndex = AllManager.colorArr.Length - 1;
        }
        else
        {
            playerCs.colorIndex--;
        }
        playerCs.playerMaterial.color = AllManager.colorArr[playerCs.colorIndex];
    }
    public void OnRightSelectColorButton()
    {
        AudioManager._instance.ButtonAudio_Play();
        // Wraps around: with 5 colours, pressing right at index 4 goes back to 0.
        if (playerCs.colorIndex == AllManager.colorArr.Length-1)
        {
            playerCs.colorIndex = 0;
        }
        else
        {
            playerCs.colorIndex++;
        }
        playerCs.playerMaterial.color = AllManager.colorArr[playerCs.colorIndex];
    }
}
