/*
 * When an object tagged "Player" leaves this trigger, each ChauveSouris in the array gets GoBack
 * with delayGoBack. The magenta gizmo outlines the zone.
 */
using UnityEngine;

public class endMap : MonoBehaviour 
{
    public ChauveSouris[] chauveSouris;

    public float delayGoBack;

    private void OnTriggerExit(Collider other)
    {
        if ( other.tag == "Player")
        {
            foreach (var ch in chauveSouris)
            {
                ch.GoBack(delayGoBack);
            }
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireCube(transform.position, transform.localScale);
    }
}
