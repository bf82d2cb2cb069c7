/*
 * Keeps the camera's parent pivot on the object named Player, moving it in LateUpdate so it uses
 * the position the player reached that frame.
 */
using UnityEngine;

public class Camera_Manager : MonoBehaviour {
    private Transform player;
    private Transform cameraPoint;

    // Use this for initialization
    void Start () {
        cameraPoint = this.transform.parent;
        player = GameObject.Find("Player").transform;
        cameraPoint.position = player.position;
    }

    void LateUpdate() {
        cameraPoint.position = player.position;
    }

}
