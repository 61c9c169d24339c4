using UnityEngine;

/// <summary>
/// Holds per-type boat counts as public fields; it has no behaviour of its own.
/// </summary>
public class Canhao : MonoBehaviour
{
    [SerializeField] public int barco1 ;
    [SerializeField] public int barco2 ;
    [SerializeField] public int cruzeiro ;
    [SerializeField] public int veleiro ;
    [SerializeField] public int pirata ;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
