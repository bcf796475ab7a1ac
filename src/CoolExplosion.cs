/*
 * Fades an explosion by raising its material's _Cutoff by the elapsed frame time each frame, then
 * destroys the object. The fade runs while the sound plays if the SoundsActive setting is 1, and
 * otherwise while the animation plays.
 */
using UnityEngine;
using System.Collections;

public class CoolExplosion : MonoBehaviour {
	
	float cutOff;
	
	
	IEnumerator Start () {
		if(PlayerPrefs.GetInt("SoundsActive")==1){
			while(GetComponent<AudioSource>().isPlaying){
				GetComponent<Renderer>().material.SetFloat("_Cutoff", GetComponent<Renderer>().material.GetFloat("_Cutoff")+ Time.deltaTime);
				yield return null;
			}
		}
		else{
			while(GetComponent<Animation>().isPlaying){
				GetComponent<Renderer>().material.SetFloat("_Cutoff", GetComponent<Renderer>().material.GetFloat("_Cutoff")+ Time.deltaTime);
				yield return null;
			}
		}
		Destroy(gameObject);
		
	}

}
