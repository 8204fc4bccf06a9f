using UnityEngine;

public class goutteLave : MonoBehaviour 
{
	/// <summary>
	/// Empty component with no behaviour.
	/// </summary>
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
