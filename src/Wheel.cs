using UnityEngine;

public class Wheel : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
    {

	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Any wheel contact counts as landing and ends the current speed-up state.
        Car.Instance.isJumping = false;
        Car.Instance.m_speedUpState = false;
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        Car.Instance.isJumping = true;
    }
}
