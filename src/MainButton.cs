/*
 * Menu start button that creates a single BGMusic object if none exists yet. Each frame it casts a
 * ray forward from the touch or click position and, when the ray hits layer 8, plays a click and
 * loads scene 1 asynchronously.
 */
using UnityEngine;

public class MainButton : MonoBehaviour
{

	public AudioClip clickClip;
	public GameObject bgMusic;
	
	private RaycastHit hit;
	
	void Start ()
	{
		// The name check stops a second music object being created while one named BGMusic is
		// already present.
		if (!GameObject.Find ("BGMusic") && bgMusic) {
			GameObject music = Instantiate (bgMusic);
			music.name = "BGMusic";
		}
	}

	void Update ()
	{
		// Touches take priority, so the mouse is only read on frames with no touches.
		if (Input.touches.Length > 0) {
			if (Physics.Raycast (Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position), Vector3.forward, out hit)) {
				if (Input.GetTouch (0).phase == TouchPhase.Began) {
					if (hit.collider.gameObject.layer == 8) {
						OnClick ();
					}
				}
			}
		} else {
			if (Input.GetMouseButtonDown (0) && Physics.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector3.forward, out hit)) {
				if (hit.collider.gameObject.layer == 8) {
					OnClick ();
				}
			}
		}
	}

	void OnClick ()
	{
		GetComponent<AudioSource>().PlayOneShot (clickClip);
		Application.LoadLevelAsync (1);
	}
}
