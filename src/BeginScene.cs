/*
 * Seeds default saved settings on first launch, quits on Escape, and gives menu buttons handlers
 * that load other scenes or exit.
 */
using UnityEngine;
using UnityEngine.UI;

public class BeginScene : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Defaults are written only while Record is not "Yes", so later launches keep saved money,
		// cars and choices.
		if (PlayerPrefs.GetString("Record") != "Yes") {
			PlayerPrefs.SetString ("Record", "Yes");
			PlayerPrefs.SetInt ("Money", 100);
			PlayerPrefs.SetInt ("Used Car", 1);
			PlayerPrefs.SetString ("Car1", "Aready Bought");
			PlayerPrefs.SetString ("Music", "Music1");
			PlayerPrefs.SetString ("Background", "Background1");
			PlayerPrefs.SetInt ("Highest Score",0);
		}
	}
	
	public void Update(){
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.Quit();
		}
	}
	
	public void play(){
		Application.LoadLevel ("BeginScene2");
	}
	
	public void set(){
		Application.LoadLevel ("SetScene");
	}
	
	public void about(){
		Application.LoadLevel ("AboutScene");
	}
	
	public void quit(){
		Application.Quit ();
	}
}
