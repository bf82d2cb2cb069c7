/*
 * Plays short sound effects by loading an audio prefab from Resources, instantiating it and
 * destroying the copy after a fixed delay, only while AllManager.isAudio is true; other scripts
 * call it through the static _instance.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

    public static AudioManager _instance;

    void Awake() {
        // If more than one AudioManager exists, _instance points to whichever woke last.
        _instance = this;
    }

    public void ButtonAudio_Play() {
        if (AllManager.isAudio) {
            GameObject gameobject = Resources.Load("Audio/ButtonMusic") as GameObject;
            GameObject newgameobject = Instantiate(gameobject);
            // Destroying the copy after a second keeps repeated clicks from piling up objects;
            // anything it plays stops with it.
            Destroy(newgameobject, 1);
        }
    }


    public void InfectMusic_Play() {
        if (AllManager.isAudio) {
            GameObject gameobject = Resources.Load("Audio/InfectMusic") as GameObject;
            GameObject newgameobject = Instantiate(gameobject);
            Destroy(newgameobject, 2);
        }
    }

    public void GameWinMusic_Play() {
        if (AllManager.isAudio) {
            GameObject gameobject = Resources.Load("Audio/GameWinMusic") as GameObject;
            GameObject newgameobject = Instantiate(gameobject);
            Destroy(newgameobject, 7);
        }
    }
}
