/*
 * Plays the object's AudioSource each time GotBoat is called.
 */
using UnityEngine;

public class TentacleController : MonoBehaviour
{
    public void GotBoat()
    {
        GetComponent<AudioSource>().Play();
    }
}
