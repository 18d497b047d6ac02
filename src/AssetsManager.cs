using System.Collections.Generic;
using UnityEngine;

public class AssetsManager : MonoBehaviour
{
    public static AssetsManager instance;

    /// <summary>
    /// The profile pictures; a player's stored image index points into this list.
    /// </summary>
    public List<Sprite> profileSprites = new List<Sprite>();

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
