/*
 * Cycles the material's texture offset through animations, moving one entry every delay seconds,
 * and stops while the renderer is off screen.
 */
using UnityEngine;

public class textureAnimation : MonoBehaviour 
{
    public float delay;
    public Vector2[] animations;

    private float cpt;
    private int index;
	
	// Update is called once per frame
	void Update () 
    {
        cpt -= Time.deltaTime;

        if( cpt > 0 )
        {
            return;
        }

        cpt = delay;
        // Because the index is incremented before it is read, entry 0 is shown only after the
        // first wrap.
        index++;
        if( index >= animations.Length )
        {
            index = 0;
        }
        renderer.material.mainTextureOffset = animations[index];

	}

    private void OnBecameInvisible()
    {
        this.enabled = false;
    }

    private void OnBecameVisible()
    {
        this.enabled = true;
    }
}
