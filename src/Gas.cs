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
    /// Only the car's body takes the gas, so its other colliders can't add it again before the
    /// deferred destroy; adding gas after Destroy still runs.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.GetComponent<Car>() == null)
            return;
        Destroy(gameObject);
        Car.Instance.GainGas(m_gasAmount);
    }
}
