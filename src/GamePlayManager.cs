using UnityEngine;

public class GamePlayManager : MonoBehaviour
{
    /// <summary>
    /// The roll that the turn uses.
    /// </summary>
    public int RollingDices(int value)
    {
        return value;
    }
}
