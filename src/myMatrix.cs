using UnityEngine;

/// <summary>
/// Pushes the camera's view matrix times this object's TRS matrix into the material every frame.
/// </summary>
public class myMatrix : MonoBehaviour
{
	public Material material;
	public Camera myCamera;
	public Matrix4x4 maMatrice;

	// Use this for initialization
	void Start ()
	{
		// The identity matrix is set once, on Start.
		material.SetMatrix ("_IdentityMatrix", Matrix4x4.identity);
	}

	[ExecuteInEditMode]
	// Update is called once per frame
	void Update ()
	{
		maMatrice = myCamera.worldToCameraMatrix * Matrix4x4.TRS (transform.position, transform.rotation, transform.localScale);
		material.SetMatrix ("_maMatrice", maMatrice);
	}
}
