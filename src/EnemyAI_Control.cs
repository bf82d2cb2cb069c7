/*
 * Sets up an enemy character on Start: marks it as a pedestrian, gives it its own white material
 * and caches its NavMeshAgent and Animator; Update is empty, so nothing here moves it.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.AI;
public class EnemyAI_Control : MonoBehaviour {
    public CharacterType characterType;                                                     //僥刮鞘唹械衷周
    [HideInInspector]
    public Transform lead_Transform = null;
    public Transform character;
    public Text takeCountLabel;
    public Text nameLabel;
    private Vector3 endPos;
    private Animator atr;
    private NavMeshAgent navAgent;

    [HideInInspector]
    public Material EnemyMaterial;





    // Use this for initialization
    void Start () {
        // Start overwrites whatever type was set in the Inspector.
        characterType = CharacterType.PEDESTRIAN;
        // Reading .material makes a per-instance copy, so recolouring one enemy leaves the others
        // unchanged.
        EnemyMaterial = character.GetComponent<SkinnedMeshRenderer>().material;
        EnemyMaterial.color = new Color(1, 1, 1);
        navAgent = this.transform.GetComponent<NavMeshAgent>();

        atr = this.GetComponent<Animator>();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    


}
