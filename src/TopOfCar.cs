/*
 * Ends the run as an overturn when this trigger touches an object tagged ground while GameScene is
 * in DURING, setting State to AFTER.
 */
using UnityEngine;

public class TopOfCar : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnTriggerEnter2D(Collider2D collider)
    {
		if (GameScene.instance.State == GameScene.DURING && collider.gameObject.tag == "ground")
        {
            Debug.Log("Game over!");
            GameManager.Instance.m_overInfo = "Car overturned!";
            Debug.Log(GameManager.Instance.m_overInfo);
			GameScene.instance.State = GameScene.AFTER;
        }
    }
}
