using UnityEngine;

/// <summary>
/// Pins this object to a screen corner: bottom-left by default, right when calcul.x is negative,
/// top when calcul.y is negative.
/// </summary>
public class gui : MonoBehaviour 
{
    public Camera cam;
    /// <summary>
    /// dans le cas où 1, l'image est à gauche !
    /// dans le cas où y < 0, l'image est en haut.
    /// </summary>
    public Vector3 calcul;
    public Vector3 offset;

	// Use this for initialization
	void Start () 
    {
        Vector3 pos = new Vector3(0, 0, 0);

        if ( calcul.x < 0 )
        {
            pos.x = Screen.width;
        }
        if ( calcul.y < 0 )
        {
            pos.y = Screen.height;
        }
        // offset is in pixels, added before conversion to world space.
        pos += offset;

        float z = transform.position.z;

        transform.position = cam.ScreenToWorldPoint(pos);
        Vector3 vec = transform.position;

        // Keeps the original depth; only x and y come from the screen conversion.
        vec.z = z;

        transform.position = vec;
	}
}
