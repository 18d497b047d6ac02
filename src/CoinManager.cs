using UnityEngine;

public class CoinManager : MonoBehaviour
{
    /// <summary>
    /// Holds a reference only; this class has no behaviour of its own.
    /// </summary>
    public Coin coinObj;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
