/*
 * Loads the scene named by this button's level number when clicked.
 */
using UnityEngine;

public class SelectLevelButtons : MonoBehaviour {

	public int level;

	void OnClick(){
		Application.LoadLevel(level.ToString());
	}

}
