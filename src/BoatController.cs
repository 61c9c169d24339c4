/*
 * Handles one boat's reactions to the world. It tracks whether the boat is inside a "Light"
 * trigger, which makes it clickable. It holds the boat in a whirlpool for a random time, then
 * releases it toward the whirlpool's waypoint. It destroys the boat on tentacles, rocks and
 * collisions with fast boats, and plays its sounds. Losses are reported both to the static
 * Pontuacao tally and to the stage controller. Movement is driven through the Selecionado
 * component on the same object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoatController : MonoBehaviour
{
    private Selecionado boat;
    public float trapCD;
    public bool isClickable;
    private bool isOnTrap;
    private bool isMoving;
    /// <summary>
    /// Guards the movement clip so it is assigned once per stretch of movement and not on every
    /// frame.
    /// </summary>
    private bool isPlayingIdle;
    
    public AudioClip[] soundEffect;
    public AudioClip[] feedbackSoundEffect;
    private AudioSource source;
    private AudioSource feedbackSource;

    private StageOneController stageControl;
    // Start is called before the first frame update
    void Start()
    {
        boat = GetComponent<Selecionado>();
        source = GetComponent<AudioSource>();
        feedbackSource = GetComponentInChildren<AudioSource>();
        stageControl = FindObjectOfType<StageOneController>();
    }

    // Update is called once per frame
    void Update()
    {
        // Movement is judged from Rigidbody2D spin: a positive angularVelocity counts as moving,
        // and zero or a negative value counts as stopped.
        if (GetComponent<Rigidbody2D>().angularVelocity > 0) 
        {
            isMoving = true;
            isPlayingIdle = false;
        }
        else
        {
            isMoving = false;
        }

        if(!isPlayingIdle && isMoving)
        {
            source.clip = soundEffect[0];
            source.loop = true;
            isPlayingIdle = true;
        }
    }

    void OnTriggerEnter2D(Collider2D other) {
        Debug.Log("reconheceu");
        if (other.CompareTag("Light"))
        {
            isClickable = true;
        }
        // isOnTrap blocks a second capture until trapCD seconds after the coroutine releases the
        // boat.
        if(other.CompareTag("Whirlpool") && !isOnTrap)
        {
            isOnTrap = true;
            boat.CaughtOnTrap(true);
            boat.Parou();
            // Snaps the boat onto the whirlpool and parents it there, so it turns with the
            // whirlpool. Passing true keeps the pose just set.
            transform.position = other.transform.position;
            transform.rotation = other.transform.rotation;
            transform.SetParent(other.transform, true);
            
            other.GetComponent<Whirlpool>().PlaySound();
            other.GetComponent<Whirlpool>().Cooldown(2f);
            // The waypoint position is captured now and becomes the heading when the boat is
            // released.
            StartCoroutine(CaughtInWhirlpool(other.GetComponent<Whirlpool>().waypoint.position));
        }
        if(other.CompareTag("Tentacle"))
        {
            // Destroy takes effect at the end of the frame, so the reporting calls below still
            // run.
            Destroy(this.gameObject);
            Pontuacao.BoatDestroyed();
            print(Pontuacao.barcosDestruidos);
            stageControl.DestroyedBoat();
            other.GetComponent<TentacleController>().GotBoat();
        }
    }
    void OnTriggerExit2D(Collider2D other) {
        if (other.CompareTag("Light"))
        {
            isClickable = false;
        }
    }
    
    void OnCollisionEnter2D(Collision2D col) 
    {
        // Each boat in the collision gets this callback and runs it from its own side. If either
        // boat is fast, the other boat goes at once, and this one goes after 2 seconds so its
        // crash sound can play.
        if ( col.gameObject.tag == "Boat" ) 
        {
            if(gameObject.GetComponent<Selecionado>().isFast || col.gameObject.GetComponent<Selecionado>().isFast )
            {
                Debug.Log("dentro" );
                PlaySound("CrashBoat");
                Destroy(col.gameObject);
                Destroy(gameObject, 2);
                stageControl.DestroyedBoat();
                Pontuacao.BoatDestroyed();
            }
            else
            {
                Debug.Log("fora" );
            }
            // In every boat-to-boat collision both boats stop recording. The other boat's
            // directions are negated, so with both handlers running, each boat ends up reversing
            // the other.
            col.gameObject.GetComponent<Selecionado>().grava = false;
            col.gameObject.GetComponent<Selecionado>().terminou = true;
            col.gameObject.GetComponent<Selecionado>().dir =  -col.gameObject.GetComponent<Selecionado>().dir ;
            col.gameObject.GetComponent<Selecionado>().dirRandom =  -col.gameObject.GetComponent<Selecionado>().dirRandom ;
            
            gameObject.GetComponent<Selecionado>().grava = false;
            gameObject.GetComponent<Selecionado>().terminou = true;
        }
        
        if (col.gameObject.CompareTag("Rock"))
        {
            PlaySound("CrashRock");
            Destroy(gameObject);
            stageControl.DestroyedBoat();
            Pontuacao.BoatDestroyed();
        }
    }
    
    /// <summary>
    /// Index layout of soundEffect: 0 movement loop, 1 boat crash, 2 tentacle, 3 whirlpool, 4 rock
    /// crash. The array needs at least five clips.
    /// </summary>
    void PlaySound(string sfxName)
    {
        source.loop = false;
        switch (sfxName)
        {
            case "Whirlpool":
                source.clip = soundEffect[3];
                source.Play();
                break;

            case "Tentacle":
                source.clip = soundEffect[2];
                source.Play();
                break;

            case "CrashRock":
                source.clip = soundEffect[4];
                source.Play();
                break;

            case "CrashBoat":
                source.clip = soundEffect[1];
                source.Play();
                break;
        }
    }

    /// <summary>
    /// Only "Selected" plays on feedbackSource. The other cases replace the main source's clip,
    /// cutting off whatever was playing there. "DangerZone" loops until another clip replaces it.
    /// </summary>
    public void PlayFeedbackSound(string sfxName)
    {
        source.loop = false;
        switch (sfxName)
        {
            case "Selected":
                feedbackSource.clip = feedbackSoundEffect[0];
                feedbackSource.Play();
                break;

            case "LetGo":
                source.clip = feedbackSoundEffect[1];
                source.Play();
                break;

            case "Docked":
                source.clip = feedbackSoundEffect[2];
                source.Play();
                break;

            case "DangerZone":
                source.loop = true;
                source.clip = feedbackSoundEffect[3];
                source.Play();
                break;
        }
    }

    /// <summary>
    /// The limit is drawn fresh on every check, so the hold ends somewhere between roughly 2 and 4
    /// seconds. WaitForSeconds(0) yields for at least one frame.
    /// </summary>
    IEnumerator CaughtInWhirlpool(Vector3 newPos)
    {
        float time = 0f;
        while (time < Random.Range(2f, 4f))
        {
            time += Time.deltaTime;
            yield return new WaitForSeconds(0f);
        }
        // The boat is unparented before its release so it moves freely. isOnTrap stays set for
        // trapCD more seconds, which stops an immediate recapture.
        transform.SetParent(null);
        boat.CaughtOnTrap(false);
        boat.goWhirlpoolDirection(newPos);
        yield return new WaitForSeconds(trapCD);
        isOnTrap = false;
        yield return null;
    }
}
