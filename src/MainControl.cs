/*
 * Runs a level from the camera. Each tap inside the central shoot zone fires a projectile and uses
 * one try, while other scripts add directly to score, which is shown as text and as star progress
 * bars. Once tries run out or score reaches objetiveScores[1], the level ends after
 * secondsAfterLastTry seconds with no new shot; Shoot and RestartCountDown reset that timer. The
 * result goes into the static LevelCompleted fields, the result object is spawned in front of the
 * camera, and this component removes itself.
 */
using UnityEngine;
using System.Collections;
using QualatraLevelCompleted;

public class MainControl : MonoBehaviour {

	public int triesLeft;
	public int score;
	public float proyectileVelocity;
	public GameObject levelCompleted;
	public GameObject proyectile;
	public static bool startedAds=false;
	public Transform pivot;
	public tk2dTextMesh scoreText;
	public tk2dTextMesh triesText;
	public tk2dClippedSprite[] bars;
	public int[] objetiveScores;
	public Rect shootZoneSize;
	public float secondsAfterLastTry =5;
	
	private bool scoreUpdating;
	private float time;
	private Vector3 invertedTouchPos;
	private Vector3 shootPos;

	public int Stars;
	
	void Start () {
		startedAds = false;
		// The camera is aimed at the pivot and parented to it, so rotating the pivot orbits the
		// camera around it.
		transform.rotation = Quaternion.LookRotation((pivot.position - transform.position).normalized);
		transform.parent = pivot;
		// The zone spans 15% to 85% of the width and 80% of the height from the inspector's y. On
		// a 1000x500 screen, x runs from 150 to 850 and the zone is 400 high.
		shootZoneSize.x = Screen.width * 0.15f;
		shootZoneSize.width = Screen.width * 0.7f;
		shootZoneSize.height = Screen.height * 0.8f;
		triesText.text = "Tries: " + triesLeft;

		Debug.Log("Application.loadedLevelName ==>> " + Application.loadedLevelName);

	}
	
	void Update () {
		// The flag keeps a single UpdateScore coroutine running, so the display refreshes at most
		// every 0.2 seconds.
		if (!scoreUpdating)
		{
			scoreUpdating= true;
			StartCoroutine(UpdateScore());
		}

		///////////////
		/// Shoot //////
		///////////////
		
		if(triesLeft>0 && Input.touches.Length>0){
			//Not using the Input.mousePosition because of the different resolutions
			if(Input.GetTouch(0).phase == TouchPhase.Began){
				// Touch y counts from the bottom, so it is flipped to match the top-down zone.
				invertedTouchPos = new Vector3(Input.GetTouch(0).position.x, Screen.height - Input.GetTouch(0).position.y, 0);
				if(invertedTouchPos.x>shootZoneSize.xMin && invertedTouchPos.x<shootZoneSize.xMax && invertedTouchPos.y>shootZoneSize.yMin && invertedTouchPos.y<shootZoneSize.yMax){
					Shoot(Input.GetTouch(0).position);
				}

			}
		}


		bool countDownEnded=false;
		if(score >= objetiveScores[1]){
			time +=Time.deltaTime;
			if(time>=secondsAfterLastTry){
				countDownEnded = true;
			}
		}
		else{
			if(triesLeft==0){
				time +=Time.deltaTime;
				if(time>=secondsAfterLastTry){
					countDownEnded = true;
				}
			}
		}

		// A result is produced only after the timer passes secondsAfterLastTry, which any shot or
		// rotation resets.
		if(triesLeft==0 || countDownEnded){
			if(time>=secondsAfterLastTry){
				LevelCompleted.stars=Stars;
				LevelCompleted.score = score;
				if(score >= objetiveScores[0]){
					LevelCompleted.success = true;
				}
				else{
					LevelCompleted.success = false;
				}
				GameObject go = Instantiate(levelCompleted);
				go.transform.parent = transform;
				go.transform.localPosition = Vector3.forward * 3;
				// Removing only this component stops Update, so the result object is spawned once.
				Destroy(this);
			}
		}
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(!startedAds){
				Application.LoadLevel(2);
			}
		}
		
	}

	int CalculateObjetiveScores(){
		int total=0;
		// The sum is inclusive up to Stars, so Stars = 1 gives objetiveScores[0] +
		// objetiveScores[1], and the array needs at least three entries.
		for(int i = 0; i<=Stars; i++){
			total+=objetiveScores[i];
		}
		return total;
	}

	
	IEnumerator UpdateScore(){

		// Stars rises at most one per call. With targets {100, 200, 300} and score 350, Stars goes
		// 0 to 1 (350 > 100) and then 1 to 2 (350 > 300), but stops there (350 < 600).
		if(Stars<3){
			if(score > CalculateObjetiveScores())
				Stars++;
		}
		yield return new WaitForSeconds(0.2f);
		scoreText.text = "Score: " + score;
		switch (Stars) {
		case 0:
			// Each bar shows progress within its own tier. With Stars 1 and score 250, the bar is
			// filled to (250 - 100) / 200 = 0.75.
			bars[Stars].ClipRect = new Rect(0, 0, (float)score / objetiveScores[0], 1);
			break;
		case 1:
			bars[Stars].ClipRect = new Rect(0, 0, ((float)score - objetiveScores[0]) / objetiveScores[1], 1);
			break;
		case 2:
			bars[Stars].ClipRect = new Rect(0, 0, ((float)score - objetiveScores[0] - objetiveScores[1]) / objetiveScores[2], 1);
			break;
		default:
			break;
		}
		scoreUpdating= false;
		
	}
	
	public void RestartCountDown(){
		time=0;
	}
	
	public void Shoot(Vector3 spawnZone){
		// Two points at depths 1 and 3 along the ray under the touch give the direction into the
		// scene; the projectile starts at the nearer one.
		Vector3 startPos = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(spawnZone.x,spawnZone.y,1));
		Vector3 endPos = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(spawnZone.x,spawnZone.y,3));
		GameObject go = Instantiate(proyectile, startPos, Quaternion.identity);
		go.GetComponent<Rigidbody>().AddForce((endPos-startPos).normalized * proyectileVelocity, ForceMode.Impulse);
		triesLeft --;
		triesText.text = "Tries: " + triesLeft;
		RestartCountDown();
	}

	
}
