using UnityEngine;

public class Number : MonoBehaviour {
	private float time;
	
	// Use this for initialization
	void Start () {
		this.time = 0f;
	}
	
	// Update is called once per frame
	void Update () {
		// Follows the camera, 2 units further along z.
		this.transform.localPosition = Camera.main.transform.position + new Vector3(0f, 0f, 2f);
	}
	
	void FixedUpdate() {
		this.time += Time.deltaTime;
		// Each countdown digit lasts one second and shrinks by 0.01 per physics step.
		if(time >= 1f) {
			Destroy(gameObject);
		}

		this.transform.localScale -= new Vector3(0.01f, 0.01f, 0.01f);
	}
	
}
