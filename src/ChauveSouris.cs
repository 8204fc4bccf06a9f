using UnityEngine;

/// <summary>
/// Bat: notes where it starts, and once sent back is there again after the given delay.
/// </summary>
public class ChauveSouris : MonoBehaviour
{
    private Vector3 start;
    private float cpt;
    private bool goBack;

    private void Awake()
    {
        start = transform.position;
    }

    public void GoBack(float delay)
    {
        cpt = delay;
        goBack = true;
    }

    private void Update()
    {
        if ( !goBack )
        {
            return;
        }

        cpt -= Time.deltaTime;

        if ( cpt > 0 )
        {
            return;
        }

        transform.position = start;
        goBack = false;
    }
}
