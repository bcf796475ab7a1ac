/*
 * While held, rotates the pivot about its up axis at rotationVelocity times direction degrees per
 * second and keeps resetting MainControl's end countdown. Once MainControl is gone, the button
 * destroys itself.
 */
using UnityEngine;

public class RotateButtons : MonoBehaviour {
	
	public Transform pivot;
	public float direction;
	public float rotationVelocity;
	private bool  isRotating;
	private MainControl control;
	
	void Start(){
		control = FindObjectOfType<MainControl>();
	}
	
	void Update(){
		if (isRotating && control){
			pivot.Rotate(Vector3.up, rotationVelocity * direction * Time.deltaTime);
			control.RestartCountDown();
		}
		else if (!control){
			Destroy(gameObject);
		}
	}
	
	public void OnButtonDown (){
		isRotating = true;
	}
	public void OnButtonUp (){
		isRotating = false;
	}
}
