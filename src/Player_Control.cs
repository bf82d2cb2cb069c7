/*
 * Controls the player character: once the game has started it walks forward at moveSpeed, which
 * PlayerPrepare sets to 6.6 when it runs 0.6 s after PalyerStart. Each frame it also casts a ray
 * from behind the camera toward RayPoint. When the first hit is tagged Build, that building's
 * material is swapped for doubleLucencyMaterial, and the building's own material is reloaded from
 * Resources once the ray leaves it. Colliding with a free pedestrian recruits it as a follower in
 * the player's colour and raises takeCount.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player_Control : MonoBehaviour {
    public CharacterType characterType;
    public GameObject joystick;
    public GameObject playerMsguUIPanel;
    private Transform rayPoint;
    private Transform rayGameObject;
    public Transform character;
    public Material doubleLucencyMaterial;

    /// <summary>
    /// Zero until PlayerPrepare runs, so Move does nothing before then even after the game starts.
    /// </summary>
    private float moveSpeed;

    [HideInInspector]
    public int colorIndex;

    private string beforeMaterialName;
    private Animator atr;

    [HideInInspector]
    public Material playerMaterial;
    public int takeCount =1 ;              
    private Rigidbody rig;
    public Text takeCountLabel;
    public Text nameLabel;


    // Use this for initialization
    void Start () {
        characterType = CharacterType.PLAYER;
        playerMaterial = character.GetComponent<SkinnedMeshRenderer>().material;
        rayPoint = this.transform.Find("RayPoint");
        atr = this.GetComponent<Animator>();
        rig = this.GetComponent<Rigidbody>();
        // Gravity stays off until PlayerPrepare turns it on.
        rig.useGravity = false;
        playerMaterial.color = AllManager.colorArr[colorIndex];
        nameLabel.text = AllManager.playerName.ToString();
    }
	
	// Update is called once per frame
	void Update () {
        Move();
        PerspectiveBuliding();
    }


    void Move() {
        // Movement waits for StartPanel's isStartGame flag.
        if (StartPanel._instance.isStartGame) {
            transform.Translate(transform.forward * moveSpeed * Time.deltaTime, Space.World);
        }
    }

    void PerspectiveBuliding() {
        RaycastHit hit;
        // The ray starts at the camera pushed back by its offset from RayPoint and aims at
        // RayPoint with a range of 100; e.g. camera (0,10,−10) and RayPoint (0,1,0) give the start
        // (0,19,−20).
        if (Physics.Raycast(Camera.main.transform.position + (Camera.main.transform.position - rayPoint.position), rayPoint.position - Camera.main.transform.position, out hit, 100f) && hit.transform.tag.Equals("Build")) {
            if (rayGameObject != null) {
                // A different building is hit now, so the previous one gets its material back
                // before the new one is swapped.
                if (rayGameObject != hit.transform) {
                    //壓屈姥議爺紫屈兆業⇧虜窮傑欺喘窟⇧罷扮栖側忽伏鷹富巖蛍議倖恭狛潮厚厘
                    Material material = Resources.Load<Material>("Material/" + beforeMaterialName);
                    rayGameObject.GetComponent<MeshRenderer>().material = material;
                    rayGameObject = null;
                }

            }
            //忽畠爺紫了供⇧吭屎屈兆業栖壓屈互蛍喘窟
            //枠窮枠窟議爺徭域彜蓑垂⇧秘栖側膣喘窟怏匯
            if (rayGameObject == null ) {
                // The name is kept so the building's material can be reloaded from
                // Resources/Material later.
                beforeMaterialName = hit.transform.GetComponent<MeshRenderer>().material.name;
                // Instanced material names look like "Brick (Instance)", and cutting at the first
                // space keeps "Brick"; this needs a space in the name and a base name without
                // spaces.
                int end = beforeMaterialName.IndexOf (' ', 0);
                beforeMaterialName = beforeMaterialName.Substring(0, end);
                hit.transform.GetComponent<MeshRenderer>().material = doubleLucencyMaterial;
                rayGameObject = hit.transform;
            }
        } else {
            // Nothing is hit, or the hit is not a building, so the last swapped building is
            // restored.
            if (rayGameObject != null) {
                Material material = Resources.Load<Material>("Material/" + beforeMaterialName );
                rayGameObject.transform.GetComponent<MeshRenderer>().material = material;
                rayGameObject = null;

            }
        }
        // Shows the ray path in the Scene view, extended past RayPoint by the same offset.
        Debug.DrawLine(Camera.main.transform.position + (Camera.main.transform.position - rayPoint.position), rayPoint.position + (rayPoint.position - Camera.main.transform.position), Color.red);
    }

    void Recruit(Transform o) {
        // Only free pedestrians are recruited; converted followers keep their leader.
        if (o.tag.Equals("Pedestrian") && o.GetComponent<Pedestrian_Control>().characterType == CharacterType.PEDESTRIAN) {

            AudioManager._instance.InfectMusic_Play();
            if (AllManager.isShake) {
                Handheld.Vibrate();
            }
            Pedestrian_Control pedCtl = o.transform.GetComponent<Pedestrian_Control>();
            pedCtl.pedestrianMaterial.color = playerMaterial.color;
            // With the player as leader, this pedestrian's own collisions now convert others on
            // the player's behalf.
            pedCtl.lead_Transform = this.transform;
            pedCtl.cap.SetActive(true);
            pedCtl.atr.SetInteger("PedestrianAtr", 1);
            pedCtl.characterType = characterType;
            GoManager._instance.CerateCharacterEffect(o.transform);
            o.gameObject.layer = 11;
            takeCount += 1;
            takeCountLabel.text = takeCount.ToString();



        }
    }


    void OnCollisionEnter(Collision o) {

        Recruit(o.transform);
    }


    void PlayerPrepare() {
        atr.SetInteger("PlayerAtr", 1);
        // A trigger collider raises no OnCollisionEnter, so recruitment starts only once the
        // capsule turns solid here.
        GetComponent<CapsuleCollider>().isTrigger = false;
        rig.useGravity = true;
        moveSpeed = 6.6f;

    }

    public void PalyerStart() {
        // Invoke finds the method by name, so renaming PlayerPrepare leaves this call doing
        // nothing.
        Invoke("PlayerPrepare",0.6f);
    }
}
