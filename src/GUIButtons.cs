/*
 * Reloads the current scene (ID 0) or opens Level_Manager (ID 1) when clicked, unless
 * MainControl.startedAds is set.
 */
using UnityEngine;

public class GUIButtons : MonoBehaviour {

	public int buttonID;

	void OnClick(){
		if(!MainControl.startedAds)
		switch (buttonID){
			case(0):
				Application.LoadLevel(Application.loadedLevel);break;
			case(1):
				Application.LoadLevel("Level_Manager");break;
		}
	}
	
}
