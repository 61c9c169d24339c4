/*
 * On each mouse press, casts a ray at the cursor. If it hits a "BoatSelector" collider whose boat
 * is inside a light, it stops that boat and puts it into path-recording mode through Selecionado.
 */
using UnityEngine;

public class GetClick : MonoBehaviour
{
    GameObject barco;
    private Vector3 mousePos;
    private Vector2 mousePos2D;
    // Update is called once per frame
    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
             mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
             mousePos2D = new Vector2(mousePos.x, mousePos.y);
             // A zero-direction ray acts as a point test and returns the collider under the
             // cursor.
             RaycastHit2D detect = Physics2D.Raycast(mousePos2D, Vector2.zero);
             

             
             if(detect.transform != null)
             {
                
                // The selector collider sits on or under the boat. GetComponentInParent checks the
                // hit object first, then walks up its parents.
                if(detect.collider.CompareTag("BoatSelector") && detect.transform.GetComponentInParent<BoatController>().isClickable)
                {   
                    detect.transform.GetComponentInParent<Selecionado>().desenhando = true;
                    // barco holds the selector object that was hit, not necessarily the boat root.
                    barco = detect.transform.gameObject;
                    barco.GetComponentInParent<Selecionado>().Parou();
                    barco.GetComponentInParent<Selecionado>().grava = true;
                }
               Debug.Log(detect.point);
             }
        }
    }
}
