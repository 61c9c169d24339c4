/*
 * The boat drifts along dirRandom. While desenhando is set, it records the mouse's path into
 * waypoint. Once the button is released, it walks that path point by point and then keeps going
 * along the last segment's direction. Other scripts steer it through its public fields and by
 * calling Parou, CaughtOnTrap and goWhirlpoolDirection, and while it is caught its Update does
 * nothing.
 */
using UnityEngine;

public class Selecionado : MonoBehaviour
{
    public float moveSpeed;
    public bool isFast;

    public bool grava;
    public bool desenhando;
    public bool terminouGravar;
    public bool terminou;
    public bool tocado;

    public Vector3 dir;
    public Vector3 dirRandom;
    public Vector3[] waypoint;
    public int i;

    private int pontos;
    private int alvo;
    private bool parado;
    private bool preso;
    private Transform trajeto;
    private Vector3 mousePos;

    void Start()
    {
        trajeto = transform.Find("Trajeto");
        dir = dirRandom;
    }

    void Update()
    {
        if (preso)
        {
            return;
        }

        if (desenhando)
        {
            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            trajeto.position = mousePos;

            //grava o ponto quando o mouse se move
            if (grava && i < waypoint.Length && (i == 0 || (mousePos - waypoint[i - 1]).magnitude > 0))
            {
                waypoint[i] = mousePos;
                i++;
                pontos = i;
            }

            if (Input.GetMouseButtonUp(0))
            {
                desenhando = false;
                grava = false;
                terminouGravar = true;
                // With a single point, the heading is left as it was.
                if (pontos > 1)
                {
                    dir = (waypoint[pontos - 1] - waypoint[pontos - 2]).normalized;
                }
            }
        }

        if (terminouGravar && !terminou)
        {
            Segue();
        }
        else if (terminou)
        {
            transform.position += dir * moveSpeed * Time.deltaTime;
        }
        else if (!parado)
        {
            transform.position += dirRandom * moveSpeed * Time.deltaTime;
        }
    }

    //segue os pontos gravados, um a um
    void Segue()
    {
        if (alvo >= pontos)
        {
            terminou = true;
            return;
        }
        Vector3 falta = waypoint[alvo] - transform.position;
        float passo = moveSpeed * Time.deltaTime;
        // The boat snaps onto a point that is closer than one frame's step, so it never overshoots
        // it.
        if (falta.magnitude <= passo)
        {
            transform.position = waypoint[alvo];
            alvo++;
        }
        else
        {
            transform.position += falta.normalized * passo;
        }
    }

    public void Parou()
    {
        parado = true;
        terminouGravar = false;
        terminou = false;
        // Resetting i makes the next drawing overwrite the route from its start.
        i = 0;
        pontos = 0;
        alvo = 0;
    }

    public void CaughtOnTrap(bool isCaught)
    {
        preso = isCaught;
    }

    public void goWhirlpoolDirection(Vector3 newPos)
    {
        desenhando = false;
        grava = false;
        dir = (newPos - transform.position).normalized;
        // This makes a one-point route, so the boat heads for newPos and then goes on past it
        // along dir.
        waypoint[0] = newPos;
        pontos = 1;
        alvo = 0;
        terminouGravar = true;
        terminou = false;
    }
}
