/*
 * Treats duration as hit points that each collision drains by its total impact force. While the
 * object survives, each hit adds points to the shared MainControl score in proportion to the
 * impact; once duration drops below zero, breakScore is added and the object breaks. Bombs and
 * crystals also break on any contact with an object tagged Ball. Bombs spawn explosionPrefab, push
 * nearby rigidbodies with Boom and hide themselves, while crystals move the scene object named
 * Exploder to their position and call Explode on it.
 */
using UnityEngine;

public class CollisionEvents : MonoBehaviour {

	public float duration =5f;
	private AudioSource audioSource;
	private Rigidbody rigidBody;
	private MainControl control;
	public int scoreMultiplier =10;
	public int breakScore =100;
	private GameObject exploder;
	public float exploderRadius =5f;
	public float exploderForce =10f;
	private float collisionMultiplier =0.022f;
	
	public bool isBomb;
	public bool isCristal;
	public float bombForce;
	public float bombRadius;
	public GameObject explosionPrefab;
	
	private float playThreshold = 0.04f;
	private float maxVolume = 1f;

	void Start () {
		control = GameObject.Find("Main Camera").GetComponent<MainControl>();
		audioSource = GetComponent<AudioSource>();
		rigidBody = GetComponent<Rigidbody>();
		// The body is put to sleep so it rests in place until a collision wakes it.
		GetComponent<Rigidbody>().Sleep();
		
		if(isCristal || isBomb){
			// Only bombs and crystals look up Exploder, so for plain pieces exploder stays null;
			// Boom checks for that.
			exploder = GameObject.Find("Exploder");
		}
	
	}
	
	void OnCollisionEnter (Collision collision) {
		// Example: with duration 5, a hit of magnitude 3 leaves 2 and scores 30 points, and a
		// later hit of 2.5 drives it to -0.5 and breaks the piece.
		duration -= collision.impactForceSum.magnitude;
		
		if(duration < 0){
			control.score += breakScore;
			if(isBomb){
				Instantiate(explosionPrefab, transform.position, Quaternion.identity);
				Boom();
				gameObject.SetActive(false);

			}else if(isCristal){
				if(!exploder.activeInHierarchy){
					exploder.SetActive(true);
				}
				exploder.GetComponent<ExploderObject>().Radius = 0.5f;
				exploder.GetComponent<ExploderObject>().Force = 2;
				exploder.transform.position = transform.position;
				exploder.GetComponent<ExploderObject>().Explode();
			}else{
				gameObject.SetActive(false);
			}
		}
		else {
			if(!control)
				control = GameObject.Find("Main Camera").GetComponent<MainControl>();
			if(control)
				control.score += scoreMultiplier * (int)collision.impactForceSum.magnitude;

			if(isBomb && collision.collider.tag=="Ball"){
				Instantiate(explosionPrefab, transform.position, Quaternion.identity);
				Boom();
				control.score += breakScore;
				gameObject.SetActive(false);
			}
			
			if(isCristal && collision.collider.tag=="Ball"){
				if(!exploder.activeInHierarchy){
					exploder.SetActive(true);
				}
				exploder.GetComponent<ExploderObject>().Radius = 0.5f;
				exploder.GetComponent<ExploderObject>().Force = 2;
				exploder.transform.position = transform.position;
				exploder.GetComponent<ExploderObject>().Explode();
				control.score += breakScore;
				
			}
		}


	}
	
	
	void Boom(){
		// The body is made non-kinematic so the explosion force, which OverlapSphere also applies
		// to this object's own collider, can move it.
		GetComponent<Rigidbody>().isKinematic = false;
		// Every rigidbody within bombRadius is pushed away from the bomb, with an upwards modifier
		// of 1 that adds lift.
		Collider[] colliders = Physics.OverlapSphere(transform.position, bombRadius);
		foreach (Collider hit in colliders) {
			if (!hit)
				continue;
			
			if (hit.GetComponent<Rigidbody>())
				hit.GetComponent<Rigidbody>().AddExplosionForce(bombForce, transform.position, bombRadius, 1.0f);
		}
		
		if(exploder){
			if(!exploder.activeInHierarchy){
				exploder.SetActive(true);
			}
			exploder.GetComponent<ExploderObject>().Radius = exploderRadius;
			exploder.GetComponent<ExploderObject>().Force = exploderForce;
			exploder.transform.position = transform.position;
			exploder.GetComponent<ExploderObject>().Explode();
		}
	}

}
