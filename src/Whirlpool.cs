using System.Collections;
using UnityEngine;

public class Whirlpool : MonoBehaviour
{
    public Transform waypoint;

    public void PlaySound()
    {
        GetComponent<AudioSource>().Play();
    }

    public void Cooldown(float seconds)
    {
        StartCoroutine(Desligado(seconds));
    }

    //o redemoinho não pega outro barco enquanto o collider estiver desligado
    IEnumerator Desligado(float seconds)
    {
        GetComponent<Collider2D>().enabled = false;
        // If the object is destroyed during the wait, the routine ends and the collider stays off.
        yield return new WaitForSeconds(seconds);
        GetComponent<Collider2D>().enabled = true;
    }
}
