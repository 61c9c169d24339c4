/*
 * Counts a stage's launched, saved and lost boats as other scripts report them, and writes the
 * stage's end and score to PlayerPrefs.
 */
using UnityEngine;

public class StageOneController : MonoBehaviour
{
    [SerializeField] int numeroDeBarcos;

    private int barcosLancados;
    private int barcosSalvos;
    private int barcosDestruidos;

    void Start()
    {
        Pontuacao.barcosRestantes = numeroDeBarcos;
    }

    public void SpawnedBoat()
    {
        barcosLancados++;
    }

    public void SavedBoat()
    {
        barcosSalvos++;
        FimDaFase();
    }

    public void DestroyedBoat()
    {
        barcosDestruidos++;
        FimDaFase();
    }

    //a fase acaba quando todos os barcos foram lançados e cada um foi salvo ou destruido
    void FimDaFase()
    {
        // For two boats, one saved and one lost, this sets Level1 to 1 and Level1Score to 1.
        if (barcosLancados == numeroDeBarcos && barcosSalvos + barcosDestruidos >= numeroDeBarcos)
        {
            PlayerPrefs.SetInt("Level1", 1);
            PlayerPrefs.SetInt("Level1Score", barcosSalvos);
            Debug.Log("Fase 1 terminada: " + barcosSalvos + " barcos salvos");
        }
    }
}
