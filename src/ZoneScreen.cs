/*
 * Trigger zone that, when an object carrying a Player component enters it, passes the root's
 * CameraMotion a camera target and a player target, each offset from their positions at that
 * moment.
 */
using UnityEngine;

public class ZoneScreen : MonoBehaviour 
{

    public Vector3 playerOffset;
    public Vector3 cameraOffset;

    Vector3 playerApos;
    Vector3 cameraApos;
    CameraMotion motion;
    private Transform parent;

	private void Awake () 
    {
        // CameraMotion is looked up on the hierarchy root, so the zone has to sit under the object
        // that carries it.
        parent = transform.root;
        motion = parent.GetComponent<CameraMotion>();
	}

    private void OnTriggerEnter(Collider other)
    {
        Player p = other.GetComponent<Player>();

        if ( p == null )
        {
            return;
        }

        // Both positions are sampled at entry, so the offsets are applied to where the player and
        // root stood on crossing.
        playerApos = other.transform.position;
        cameraApos = parent.position;

        motion.SetCameraMotion( cameraApos + cameraOffset, playerApos + playerOffset, other.transform );
    }

    public void Move()
    {

    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawLine(transform.position, transform.position + playerOffset);
        Gizmos.DrawWireCube(transform.position, transform.localScale);
    }
}
