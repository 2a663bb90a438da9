/*
 * Sends the player back to BeginScene when Escape is pressed or back is called.
 */
using UnityEngine;


public class AboutScene : MonoBehaviour {
	public void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Application.LoadLevel("BeginScene");
		}
	}


	public void back () {
		Application.LoadLevel("BeginScene");
	}
}
