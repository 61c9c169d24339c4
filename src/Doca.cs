/*
 * A colored dock that accepts boats whose sprite name contains cor. Pressing on a matching,
 * clickable boat lights the dock as a hint until the button is released. A matching boat entering
 * the dock counts as saved and is destroyed. When a matching boat's "Trajeto" path marker reaches
 * the dock, that boat's path drawing ends there.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class Doca : MonoBehaviour
{
    [SerializeField] public string cor;

    private Vector3 mousePos;
    private Vector2 mousePos2D;

    private StageOneController stageControl;
    // Start is called before the first frame update
    void Start()
    {
        stageControl = FindObjectOfType<StageOneController>();
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
             mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
             mousePos2D = new Vector2(mousePos.x, mousePos.y);
             RaycastHit2D detect = Physics2D.Raycast(mousePos2D, Vector2.zero);

             if(detect.transform != null)
             {
                    // Matching is by substring of the sprite name, so cor must appear in every
                    // sprite name of boats meant for this dock.
                    if(detect.transform.CompareTag("Boat") && detect.transform.GetComponent<SpriteRenderer>().sprite.name.Contains(cor) && detect.transform.GetComponent<BoatController>().isClickable)
                    {
                        transform.GetComponent<Light2D>().intensity = 1;
                    }
             }
        }

        // A release anywhere turns the hint off, even if the press started elsewhere.
        if (Input.GetMouseButtonUp(0))
        {
            gameObject.GetComponent<Light2D>().intensity = 0;
        }
    }

    void OnTriggerEnter2D(Collider2D col) 
    {
        if ( col.gameObject.tag == "Boat"  && col.gameObject.GetComponent<SpriteRenderer>().sprite.name.Contains(cor) ) 
        { 
            Pontuacao.BoatSaved();
            stageControl.SavedBoat();
            Destroy(col.gameObject);
        }
        if ( col.gameObject.tag == "Trajeto"  ) 
        {
            // The "Trajeto" collider is a child of the boat, so the tag and sprite checks run on
            // its parent.
            GameObject pai = col.transform.parent.gameObject;

            if(pai.tag == "Boat" && pai.GetComponent<SpriteRenderer>().sprite.name.Contains(cor))
            {
                    pai.GetComponent<Selecionado>().desenhando = false;
                    pai.GetComponent<Selecionado>().terminouGravar = true;
                    pai.GetComponent<Selecionado>().grava = false;
                    // The final heading is the last recorded segment, waypoint[i-1] -
                    // waypoint[i-2], so i must be at least 2. Example: i = 5 gives
                    // normalize(waypoint[4] - waypoint[3]). After that, i is set past the array's
                    // length.
                    pai.GetComponent<Selecionado>().dir = (pai.GetComponent<Selecionado>().waypoint[(pai.GetComponent<Selecionado>().i)-1] - pai.GetComponent<Selecionado>().waypoint[(pai.GetComponent<Selecionado>().i)-2]).normalized ; 
                    pai.GetComponent<Selecionado>().i = pai.GetComponent<Selecionado>().waypoint.Length + 1;
                    pai.GetComponent<Selecionado>().tocado = true;
            }
        }
    }
}
