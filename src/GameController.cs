/*
 * A menu and game controller that persists across scene loads. It loads scenes with time running,
 * quits, wipes saved progress and plays menu music. After the first clip ends, it switches to
 * menuMusic[1].
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    private Vector3 mousePos;
    private Vector2 mousePos2D;
    public AudioSource mainAudio;
    public AudioClip[] menuMusic;
    private bool isPaused = false;
    
    void Awake()
    {
        if (FindObjectsOfType<GameController>().Length != 1)
        {
            Destroy(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this);
        }
        StartCoroutine(MenuSongLoop());
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            ClickOnScreen();
        }
    }
    public void StopSong()
    {
        // Cancels a pending switch to the second track. The mute stays on until something else
        // clears it.
        StopAllCoroutines();
        mainAudio.mute = true;
        mainAudio.Stop();
    }

    public void LoadScene(string scene)
    {
        
        if (isPaused)
        {
            isPaused = false;
        }
        // Time.timeScale is global and survives scene loads, so it is reset here to make the new
        // scene run at normal speed.
        Time.timeScale = 1;
        SceneManager.LoadScene (scene);
    }
    public void QuitGame()
    {
        Application.Quit();
    }

    public void ResetSave()
    {
        // These keys are the ones LevelProgressControl reads. Zeros lock levels 2 and 3 and leave
        // score texts as authored.
        PlayerPrefs.SetInt("Level1", 0);
        PlayerPrefs.SetInt("Level2", 0);
        PlayerPrefs.SetInt("Level3", 0);
        
        PlayerPrefs.SetInt("Level1Score", 0);
        PlayerPrefs.SetInt("Level2Score", 0);
        PlayerPrefs.SetInt("Level3Score", 0);

        Debug.Log(PlayerPrefs.GetInt("Level1"));
    }
    
    void ClickOnScreen()
    {
        mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePos2D = new Vector2(mousePos.x, mousePos.y);
        
        RaycastHit2D detect = Physics2D.Raycast(mousePos2D, Vector2.zero);
        if(detect.transform != null)
        {
            detect.transform.CompareTag("Boat");
        }
    }

    IEnumerator MenuSongLoop()
    {
        // WaitForSeconds uses scaled time, so a timeScale below 1 delays the switch. menuMusic
        // needs at least two entries.
        yield return new WaitForSeconds (mainAudio.clip.length);
        mainAudio.clip = menuMusic[1];
        mainAudio.Play();
        yield return null;
    }
}
