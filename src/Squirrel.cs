/*
 * Walks a squirrel with a NavMeshAgent to the point given in GoToPoint and drives animator
 * triggers for jumping over off-mesh links, eating and cheering. Celebrate starts a random cheer
 * and ignores further calls until ReturnIdle clears cheerType. A GoToPoint call made during a
 * celebration is held until CheckForNut starts the walk. While the squirrel is not walking, the
 * time since its last action goes to the animator as waitTime.
 */
using UnityEngine;

public class Squirrel : MonoBehaviour {

	public ParticleSystem eatParticle;
	public GameObject nut;
	public AudioClip eatSound;
	public AudioClip[] cheerSounds;
	
	private GameObject targetNut; // Set from the point, and destroyed when the squirrel eats the nut
	private Transform point;
	
	private UnityEngine.AI.NavMeshAgent agent;
	private Animator anim;
	private float time;
	
	private bool isCelebrating;

	void Start () {
		agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
		anim = GetComponent<Animator>();
		time = Time.time;	
	}

	void Update () {
		if(point && agent.enabled){
			if(agent.isOnOffMeshLink){
				anim.SetTrigger("jump");
			}
			// The squirrel counts as arrived within 0.5 of the destination. Turning the agent off
			// and clearing point keeps this from firing again and moves Update to the idle branch.
			if(agent.destination!=transform.position && agent.remainingDistance < 0.5f){
				anim.SetTrigger("eat");
				
				if(eatSound){
					GetComponent<AudioSource>().PlayOneShot(eatSound);
				}
				
				anim.SetBool("walking", false);
				agent.enabled =false;
				point = null;
				time = Time.time;
			}
		}
		else{
			anim.SetFloat("waitTime", Time.time - time);
		}
	}
	
	public void DestroyNut(){
		Destroy(targetNut);
	}
		
	public void AppearNut(){
		nut.SetActive(true);
	}
	
	public void DisappearNut(){
		nut.SetActive(false);
	}
	
	public void Applause(){
		GetComponent<AudioSource>().PlayOneShot(cheerSounds[0]);
		// cheerSounds needs at least three clips, because index 2 is used here and in Continue.
		GetComponent<AudioSource>().PlayOneShot(cheerSounds[2]);
	}
	public void Continue(){
		GetComponent<AudioSource>().PlayOneShot(cheerSounds[2]);
	}
	public void Joy(){
		GetComponent<AudioSource>().PlayOneShot(cheerSounds[1]);
	}
	
	
	// Animation events:
	public void ReturnIdle(){
		// Resetting cheerType to -1 lets Celebrate run again.
		cheerType = -1;
	}
	
	public void Eating(){
		if(eatParticle){
			eatParticle.Play();
		}
		
		// Only the yaw is kept, so the squirrel turns toward the camera without tilting.
		transform.LookAt(Camera.main.transform.position, Vector3.up);
		transform.eulerAngles = new Vector3 (0,transform.eulerAngles.y,0);
		
	}
	
	public void GoToPoint(Transform pos){
		point = pos;
		targetNut = pos.gameObject;
		agent.enabled = true;
		time = Time.time;
		// During a celebration the walk is not started here; CheckForNut starts it later.
		if(!isCelebrating)
			CheckForNut();
		
	}
	
	public void GoToNut(){
		if(point){
			agent.SetDestination(point.position);
			
		}
	}
	
	public void CheckForNut(){
		isCelebrating = false;
		if(point){
			anim.SetBool ("walking", true);
			GoToNut();
		}
	}
	
	int cheerType = -1;
	
	public void Celebrate(){
		if(cheerType == -1){
			isCelebrating = true;
			transform.LookAt(Camera.main.transform.position, Vector3.up);
			transform.eulerAngles = new Vector3 (0,transform.eulerAngles.y,0);
			time = Time.time;
			anim.SetTrigger("cheers");
			// The integer overload excludes the upper bound, so cheerType is 0 or 1.
			cheerType = Random.Range(0,2);
			anim.SetFloat("cheerType", cheerType);
		}
	}

}
