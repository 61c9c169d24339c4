/*
 * Static tallies of destroyed, saved and remaining boats, shared by every script through static
 * methods. The instance's Start clears the destroyed and saved counts.
 */
using UnityEngine;

public class Pontuacao : MonoBehaviour
{
    /// <summary>
    /// SerializeField has no effect on static fields, so these never show in the inspector.
    /// </summary>
    [SerializeField] public static int barcosDestruidos;
    [SerializeField] public static int barcosSalvos;
    [SerializeField] public static int barcosRestantes;
    public int minCoresDeBarco1;
    public int minCoresDeBarco2;
    public int minCoresDeVeleiro;
    public int minCoresDeCruzeiro;

    public int maxCoresDeBarco1;
    public int maxCoresDeBarco2;
    public int maxCoresDeVeleiro;
    public int maxCoresDeCruzeiro;
    
    void Start()
    {
           // Static fields outlive scene loads, so this reset takes effect only in scenes that
           // contain a Pontuacao. barcosRestantes is left unchanged.
           barcosDestruidos = 0;
           barcosSalvos = 0;
    }
    public static void BoatDestroyed()
    {
        // Each saved or destroyed boat lowers the remaining count by one.
        barcosRestantes--;
        barcosDestruidos++;
    }

    public static void BoatSaved()
    {
        barcosRestantes--;
        barcosSalvos++;
    }
    
    public static string DestroyedBoatValue()
    {
        return barcosDestruidos.ToString();
    }

    public static string SavedBoatValue()
    {
        return barcosSalvos.ToString();
    }

    public static string RemainingBoatValue()
    {
        return barcosRestantes.ToString();
    }
    
    
 
}
