using UnityEngine;

/// <summary>
/// The player's component: the intro enables it, and the zones know the player by it.
/// </summary>
public class Player : MonoBehaviour
{
}
