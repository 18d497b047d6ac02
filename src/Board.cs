using UnityEngine;

public class Board : MonoBehaviour
{
    /// <summary>
    /// Red's squares, local 0 to 56. The other colours stand on the same squares turned about the board's centre.
    /// </summary>
    public Transform[] redCoinPos;

    public Transform GetRedCoinTransform(int index)
    {
        return redCoinPos[index];
    }
}
