/*
 * Serializable holder for the player's name and top score, matching AllManager.playerName and
 * topScore.
 */
using UnityEngine;

[System.Serializable]
public class Save {
    public string save_playerName;
    public int save_topScore;


}
