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
        axis = new Vector3(0.0f, 0.0f, 1.0f);
       
        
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
            lighthouseAnim.SetFloat("rotSpeed", rotSpeed/100);
        }
        else
        {
            lightPivot.RotateAround(lightPivot.position, axis, -rotSpeed * Time.deltaTime);
        }
    }
}
