/*
 * Keeps the settings screen's music and background toggles in step with the Music and Background
 * keys in PlayerPrefs, in both directions.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// When a key holds neither value, as before the first save, the toggles keep their scene
		// defaults.
		if (PlayerPrefs.GetString("Music") == "Music1")
		{
			GameObject.Find("Music1").GetComponent<Toggle>().isOn = true;
			GameObject.Find("Music2").GetComponent<Toggle>().isOn = false;
		}
		else if (PlayerPrefs.GetString("Music") == "Music2")
		{
			GameObject.Find("Music1").GetComponent<Toggle>().isOn = false;
			GameObject.Find("Music2").GetComponent<Toggle>().isOn = true;
		}

		if (PlayerPrefs.GetString("Background") == "Background1")
		{
			GameObject.Find("Background1").GetComponent<Toggle>().isOn = true;
			GameObject.Find("Background2").GetComponent<Toggle>().isOn = false;
		}
		else if (PlayerPrefs.GetString("Background") == "Background2")
		{
			GameObject.Find("Background1").GetComponent<Toggle>().isOn = false;
			GameObject.Find("Background2").GetComponent<Toggle>().isOn = true;
		}
	}

	public void Update() {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			// Escape and back both return to BeginScene.
			Application.LoadLevel("BeginScene");
		}
	}

	public void back() {
		Application.LoadLevel("BeginScene");
	}

	public void music () 
	{
		bool music1 = GameObject.Find ("Music1").GetComponent<Toggle> ().isOn;
		bool music2 = GameObject.Find ("Music2").GetComponent<Toggle> ().isOn;
		
		// With neither toggle on, Music1 is stored as the fallback; GameScene plays its first clip
		// only for Music1.
		if (music1 == true)
			PlayerPrefs.SetString ("Music", "Music1");
		else if (music2 == true)
			PlayerPrefs.SetString ("Music", "Music2");
		else 
		{
			PlayerPrefs.SetString ("Music", "Music1");
		}

		Debug.Log (PlayerPrefs.GetString ("Music"));
	}

	public void background () 
	{
		bool background1 = GameObject.Find ("Background1").GetComponent<Toggle> ().isOn;
		bool background2 = GameObject.Find ("Background2").GetComponent<Toggle> ().isOn;
		
		// Same rule as music: Background1 is stored when neither toggle is on, and GameScene swaps
		// ground sprites only for Background2.
		if (background1 == true)
			PlayerPrefs.SetString ("Background", "Background1");
		else if (background2 == true)
			PlayerPrefs.SetString ("Background", "Background2");
		else 
		{
			PlayerPrefs.SetString ("Background", "Background1");
		}

		Debug.Log (PlayerPrefs.GetString ("Background"));
	}
	
}
