using UnityEngine;

/// <summary>
/// On the root of the camera's hierarchy: moves it, and the player, toward their targets at speed
/// world units a second.
/// </summary>
public class CameraMotion : MonoBehaviour
{
    public float speed = 10;

    private Vector3 cameraTarget;
    private Vector3 playerTarget;
    private Transform player;

    public void SetCameraMotion(Vector3 cameraTarget, Vector3 playerTarget, Transform player)
    {
        this.cameraTarget = cameraTarget;
        this.playerTarget = playerTarget;
        this.player = player;
    }

    /// <summary>
    /// The camera only: the player stays where it is.
    /// </summary>
    public void SetCameraMotionNoPlayer(Vector3 cameraTarget, Player player)
    {
        SetCameraMotion(cameraTarget, player.transform.position, player.transform);
    }

    private void Update()
    {
        // Nothing moves until a call, nor once both are there.
        if ( player == null )
        {
            return;
        }

        transform.position = Vector3.MoveTowards(transform.position, cameraTarget, speed * Time.deltaTime);
        player.position = Vector3.MoveTowards(player.position, playerTarget, speed * Time.deltaTime);

        // Both there: the motion is over.
        if ( transform.position == cameraTarget && player.position == playerTarget )
        {
            player = null;
        }
    }
}
