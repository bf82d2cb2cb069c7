/*
 * Holds game-wide static state that other classes read directly: adNum, a ten-colour palette, the
 * sound and vibration switches, the player's name and the top score.
 */
using UnityEngine;
public static class AllManager {

    public static int adNum = 0;
    /// <summary>
    /// Each channel is a 0–255 value divided by 255 to fit Unity's 0–1 range; Player_Control picks
    /// one by colorIndex, which must be 0–9.
    /// </summary>
    public static Color[] colorArr = new Color[] {new Color(255f/255f, 33f / 255f, 0f / 255f),
        new Color(255f / 255f, 163f / 255f, 0f / 255f),
        new Color(255f / 255f, 248f / 255f, 0f / 255f),
        new Color(73f / 255f, 255f / 255f, 0f / 255f),
        new Color (0f/ 255f, 123f / 255f, 33f / 255f),
        new Color(0f/ 255f, 255f / 255f, 238f / 255f),
        new Color(0f/ 255f, 175f / 255f, 255f / 255f),
        new Color(46f/ 255f, 90f / 255f, 215f / 255f),
        new Color(148f/ 255f, 0f / 255f, 255f / 255f),
        new Color(255f/ 255f, 0f / 255f, 232f / 255f)

    };
    public static bool isAudio = true; //音效是否关闭  true 开
    public static bool isShake = true; //震动是否开启  true 开
    /// <summary>
    /// Default name shown on the player's label until it is changed.
    /// </summary>
    public static string playerName = "游客";
    public static int topScore = 0 ;


}
