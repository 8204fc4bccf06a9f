/*
 * Runs an intro in which, after a one-second wait, each Jump press plays this object's sound,
 * shifts the camera by offset and starts a delay. Once maxMove presses have been made and the
 * delay has run out, the music stops and the Player is enabled.
 */
using UnityEngine;

public class begin : MonoBehaviour 
{
    public AudioSource music;

    public float delay;

    public Vector3 offset;
    public CameraMotion motion;
    public Player player;

    private float cpt;
    private int push;
    public int maxMove = 3;
	
    private void Awake()
    {
        Screen.showCursor = false;
    }

	private void Start () 
    {
        cpt = 1;
    }

	private void Update () 
    {
        cpt -= Time.deltaTime;

        if ( cpt > 0 )
        {
            return;
        }

        if( push >= maxMove )
        {
            music.Stop();
            player.enabled = true;
            // Disabling this component stops Update, so the hand-off runs once.
            this.enabled = false;
            return;
        }


        if ( Input.GetButtonDown("Jump") )
        {
            this.audio.Play();
            motion.SetCameraMotionNoPlayer(motion.transform.position + offset, player);
            cpt = delay;

            push++;
        }
    }
}
