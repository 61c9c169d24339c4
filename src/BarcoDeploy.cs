/*
 * Spawns boats of five kinds at this object's position, each on its own schedule. Each kind has a
 * quota, a first spawn time and a repeat interval, all set in the inspector. On every spawn the
 * boat's speed is written into its Selecionado component and the spawn is reported to the stage
 * controller.
 */
using UnityEngine;

public class BarcoDeploy : MonoBehaviour
{
    /// <summary>
    /// Quota of boats for each kind. Zero means that kind never spawns.
    /// </summary>
    [SerializeField] int barco1;
    [SerializeField] int barco2;
    [SerializeField] int cruzeiro;
    [SerializeField] int veleiro;
    [SerializeField] int pirata;

    [SerializeField] float   barco1Movespeed;
    [SerializeField] float   barco2Movespeed;
    [SerializeField] float   cruzeiroMovespeed;
    [SerializeField] float   veleiroMovespeed;
    [SerializeField] float   pirataMovespeed;

    /// <summary>
    /// Elapsed time at which the next boat of each kind is due. After every spawn it grows by the
    /// matching reTimer value, so it holds an absolute time, not a countdown.
    /// </summary>
    [SerializeField] float TimerBarco1;
    [SerializeField] float TimerBarco2;
    [SerializeField] float TimerCruzeiro;
    [SerializeField] float TimerVeleiro;
    [SerializeField] float TimerPirata;

    [SerializeField] float reTimerBarco1;
    [SerializeField] float reTimerBarco2;
    [SerializeField] float reTimerCruzeiro;
    [SerializeField] float reTimerVeleiro;
    [SerializeField] float reTimerPirata;

    public GameObject barcoM1;
    public GameObject barcoM2;
    public GameObject cruzeiroM;
    public GameObject veleiroM;
    public GameObject pirataM;

    /// <summary>
    /// Seconds since this spawner started, summed from Time.deltaTime, so a timeScale of 0 freezes
    /// spawning.
    /// </summary>
    private float timer;
    private int barco1Count;
    private int barco2Count;
    private int cruzeiroCount;
    private int veleiroCount;
    private int pirataCount;
    
    private StageOneController stageControl;

    void Start()
    {
        // The scene must contain a StageOneController, because every spawn calls it.
        stageControl = FindObjectOfType<StageOneController>();
    }
    void Update()
    {
        timer = timer + Time.deltaTime;
        // Example: TimerBarco1 = 3, reTimerBarco1 = 5 and barco1 = 2 give spawns once timer passes
        // 3 and then 8, after which the quota blocks further spawns. Each kind spawns at most once
        // per frame, so if several due times have already passed, the backlog comes out on
        // successive frames.
        if (timer > TimerBarco1 && barco1Count < barco1)
        {
            Fbarco1();
            TimerBarco1 = TimerBarco1 + reTimerBarco1;
        }

        if (timer > TimerBarco2 && barco2Count < barco2 )
        {
            Fbarco2();
            TimerBarco2 = TimerBarco2 + reTimerBarco2;
        }

        if (timer > TimerCruzeiro && cruzeiroCount < cruzeiro )
        {
            Fcruzeiro();
            TimerCruzeiro = TimerCruzeiro + reTimerCruzeiro;
        }
 
        if (timer > TimerVeleiro && veleiroCount < veleiro )
        {
            Fveleiro();
            TimerVeleiro = TimerVeleiro + reTimerVeleiro;
        }

        if (timer > TimerPirata && pirataCount < pirata )
        {
            Fpirata();
            TimerPirata = TimerPirata + reTimerPirata;
        }

    }

    void Fbarco1()
    {   
        // The prefab needs a Selecionado component. The inspector speed overrides whatever speed
        // the prefab holds.
        Instantiate(barcoM1, transform.position, Quaternion.identity).GetComponent<Selecionado>().moveSpeed = barco1Movespeed;
        barco1Count++;
        stageControl.SpawnedBoat();
    }
 
    void Fbarco2()
    {   
        Instantiate(barcoM2, transform.position, Quaternion.identity).GetComponent<Selecionado>().moveSpeed = barco2Movespeed;
        barco2Count++;
        stageControl.SpawnedBoat();
    }

    void Fcruzeiro()
    {   
        Instantiate(cruzeiroM, transform.position, Quaternion.identity).GetComponent<Selecionado>().moveSpeed = cruzeiroMovespeed;
        cruzeiroCount++;
        stageControl.SpawnedBoat();
    }
 
    void Fveleiro()
    {   
        Instantiate(veleiroM, transform.position, Quaternion.identity).GetComponent<Selecionado>().moveSpeed = veleiroMovespeed;
        veleiroCount++;
        stageControl.SpawnedBoat();
    }

    void Fpirata()
    {   
        Instantiate(pirataM, transform.position, Quaternion.identity).GetComponent<Selecionado>().moveSpeed = pirataMovespeed;
        pirataCount++;
        stageControl.SpawnedBoat();
    }
}
