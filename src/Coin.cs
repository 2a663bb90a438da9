using UnityEngine;

public class Coin : MonoBehaviour {
	
		// Use this for initialization
		void Start () {
		}
	
		// Update is called once per frame
		void Update () {
				Rotate(Time.deltaTime);
		}
	
		void Rotate(float delta)
		{
				transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + delta * 200, transform.eulerAngles.z);
		}
	
		/// <summary>
		/// The coin is destroyed and counted once, when the car's body touches it.
		/// </summary>
		void OnTriggerEnter2D(Collider2D collider)
		{
				if (collider.GetComponent<Car>() == null)
						return;
				Destroy(gameObject);
				GameManager.Instance.GainCoin(1);
		}
}
