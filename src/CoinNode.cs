using UnityEngine;

public class CoinNode : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Editor-only marker so coin nodes show in the Scene view.
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "Node.tif");
	}
}
