/*
 * Drives a pedestrian that wanders between random GoManager waypoints until it gets a leader, then
 * walks straight after that leader. A leader is assigned by Player_Control.Recruit, or by a
 * follower bumping into a free pedestrian and handing on its colour, type and leader, so
 * recruitment spreads through a crowd. When the chain's leader is the player, each such conversion
 * also plays a sound, may vibrate, and raises the player's takeCount.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class Pedestrian_Control : MonoBehaviour {
    public CharacterType characterType;                                                 //僥刮鞘唹械衷周
    private NavMeshAgent navAgent;
    private Vector3 endPos;

    [HideInInspector]
    public Transform lead_Transform = null;                                             //僥刮鞘議暇絶都燕

    public Transform character;
    public GameObject cap;

    [HideInInspector]
    public Animator atr;
    [HideInInspector]
    public Material pedestrianMaterial;

    private float MoveSpeed = 6.6f;



    // Use this for initialization
    void Start () {
        characterType = CharacterType.PEDESTRIAN;
        // Each pedestrian gets its own material copy, so the colour set on recruitment tints only
        // this one.
        pedestrianMaterial = character.GetComponent<SkinnedMeshRenderer>().material;
        pedestrianMaterial.color = new Color(1, 1, 1);
        navAgent = this.transform.GetComponent<NavMeshAgent>();
        if (!navAgent.enabled) {
            navAgent.enabled = true;
        }
        atr = this.GetComponent<Animator>();
        // Integer Random.Range excludes the upper bound, so the index stays inside mayPointList,
        // which must hold at least one point.
        int randomNum = Random.Range(0, GoManager._instance.mayPointList.Count);
        endPos = GoManager._instance.mayPointList[randomNum].position;

    }

    // Update is called once per frame
    void Update () {
    }

    /// <summary>
    /// Movement runs in LateUpdate, after every Update, so it reads leader positions already moved
    /// this frame.
    /// </summary>
    void LateUpdate() {
        SetEndPositionMove();
    }

    void OnCollisionEnter(Collision o) {
        // Only a pedestrian that already follows someone converts others; a free one ignores
        // collisions.
        if (lead_Transform != null ) {
            // The target must still be free, so an already converted follower is not counted
            // twice.
            if (o.transform.tag.Equals("Pedestrian") && o.transform.GetComponent<Pedestrian_Control>().characterType == CharacterType.PEDESTRIAN) {
                if (lead_Transform.tag.Equals("Player")) {                                                          //僧斤議敬象倖
                    //方維欺崛
                    AudioManager._instance.InfectMusic_Play();
                    if (AllManager.isShake) {
                        Handheld.Vibrate();
                    }
                    // The player is credited only when the chain leads back to the player.
                    lead_Transform.GetComponent<Player_Control>().takeCount += 1;
                    lead_Transform.GetComponent<Player_Control>().takeCountLabel.text = 
                        lead_Transform.GetComponent<Player_Control>().takeCount.ToString();               
                }
                Pedestrian_Control pedCtl = o.transform.GetComponent<Pedestrian_Control>();
                pedCtl.pedestrianMaterial.color = pedestrianMaterial.color;
                pedCtl.cap.SetActive(true);
                pedCtl.atr.SetInteger("PedestrianAtr", 1);
                pedCtl.characterType = characterType;
                // The new follower takes this pedestrian's leader rather than this pedestrian, so
                // every member of a chain follows the same head.
                pedCtl.lead_Transform = lead_Transform;
                GoManager._instance.CerateCharacterEffect(o.transform);
                // Converted characters go to layer 11, as in Player_Control.Recruit.
                o.gameObject.layer = 11;

            }
            
        }
      

    }



    void SetEndPositionMove() {
        if (lead_Transform == null ) {
            // Within 1 unit of the waypoint a new random one is picked; the agent receives it on a
            // later frame through the else branch.
            if (Vector3.Distance(transform.position, endPos) <= 1) {
                int randomNum = Random.Range(0, GoManager._instance.mayPointList.Count);
                endPos = GoManager._instance.mayPointList[randomNum].position;
            }  else {
                navAgent.SetDestination(endPos);
            }
          


        } else {
            // The agent is switched off so it stops steering; the follower is moved by Translate
            // instead.
            navAgent.enabled = false;
            // Followers stop within 1.3 units of the leader. Otherwise they move 6.6 units per
            // second, as fast as the player.
            if (Vector3.Distance(transform.position, lead_Transform.position) < 1.3f) {
                MoveSpeed = 0;
            } else {
                MoveSpeed = 6.6f;
            }

            // The target keeps the follower's own height, so LookAt turns it only around the
            // vertical axis.
            transform.LookAt(new Vector3(lead_Transform.position.x, transform.position.y, lead_Transform.position.z));
            // forward is unit length, so each step is MoveSpeed × deltaTime, e.g. 6.6 × 0.02 =
            // 0.132 units at 50 frames per second.
            transform.Translate(transform.forward * MoveSpeed * Time.deltaTime, Space.World);

        }

    }
}
