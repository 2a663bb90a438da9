/*
 * Ends the run when something collides with an obstacle during DURING, setting GameScene.State to
 * AFTER and playing the obstacle's clip at the camera position.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour 
{

    // Use this for initialization
    void Start() 
    {
    
    }

    // Update is called once per frame
    void Update() 
    {
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
		if (GameScene.instance.State == GameScene.DURING)
        {
            Debug.Log("Game over!");
            GameManager.Instance.m_overInfo = "Obstacle collision!";
            Debug.Log(GameManager.Instance.m_overInfo);

			GameScene.instance.State = GameScene.AFTER;
            AudioSource.PlayClipAtPoint(audio.clip, Camera.main.transform.position);

        }
    }

}
