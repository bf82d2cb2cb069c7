/*
 * Shows the end-of-round panel. On Start it fills the easter-egg label with one of six fixed
 * messages picked at random, and the continue button reloads the main scene so a new round can
 * begin.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOverPanel : MonoBehaviour
{
    public static GameOverPanel _instance;
    public Text takeCountLabel;
    public Text easterEggLabel;

    void Start()
    {
        // Random.Range with int arguments excludes the upper bound, so this gives 1 to 6, every
        // case is reachable and default never runs.
        switch (Random.Range(1, 7))
        {
            case 1:
                easterEggLabel.text = "您再努力一点就可以成为整个村的扛把子了！";
                break;
            case 2:
                easterEggLabel.text = "您暗恋的隔壁村翠花在本局中也变成了你的小弟。";
                break;
            case 3:
                easterEggLabel.text = "是兄弟就来撞一下吧！！！";
                break;
            case 4:
                easterEggLabel.text = "年轻人就是要勇于征服世界，招收小弟只是一种手段。";
                break;
            case 5:
                easterEggLabel.text = "别乱找死胡同，小心给小弟们围堵";
                break;
            case 6:
                easterEggLabel.text = "有小弟掉队时记得等等他，他很忠心的";
                break;
            default:
                break;
        }
    }
    public void OnCotinueButton()
    {
        // Loading MainScene by name replaces the current scene's objects, but static fields such
        // as those on AllManager keep their values.
        SceneManager.LoadScene("MainScene");
    }
}
