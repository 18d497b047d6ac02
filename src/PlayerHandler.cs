/*
 * An empty MonoBehaviour whose only use is as an attachable component.
 */
using UnityEngine;

public class PlayerHandler : MonoBehaviour
{
}
