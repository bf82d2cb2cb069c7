using UnityEngine;

public class Detection_Contorl : MonoBehaviour {
    private Transform pedestrian;
    private float RotateSpeed = 300;                                                                //構造列友

    private void Awake() {
        // The parent of this object is taken to be the pedestrian, so this must sit on a child.
        pedestrian = this.transform.parent;
    }
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    //双糊毅障岻議OnCollisionStay

    void OnTriggerStay(Collider o) {
        if (o.tag.Equals("Build") ) {
            
        }
    }

}
