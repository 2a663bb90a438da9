using UnityEngine;

public class Gas : MonoBehaviour 
{
    private int m_gasAmount = 30;

    // Use this for initialization
    void Start() 
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Destroy is deferred until the end of the frame, so adding gas afterwards still runs.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collider)
    {
        Destroy(gameObject);
        Car.Instance.GainGas(m_gasAmount);
    }
}
