using UnityEngine;

public class RotatingLights : MonoBehaviour
{
    public float rotSpeed;
    public Animator lighthouseAnim;
    public bool isDualLight;
    public Transform lightPivot;
    private Vector3 axis;
    // Start is called before the first frame update
    void Start()
    {
        axis = Vector3.forward;
       
        
        if(isDualLight)
        {
            lighthouseAnim.enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(!isDualLight)
        {
            // The animator gets rotSpeed divided by 100, for example 50 becomes 0.5.
            lighthouseAnim.SetFloat("rotSpeed", rotSpeed/100);
        }
        else
        {
            // Dual lights rotate by script instead, clockwise around z at rotSpeed degrees per
            // second.
            lightPivot.RotateAround(lightPivot.position, axis, -rotSpeed * Time.deltaTime);
        }
    }
}
