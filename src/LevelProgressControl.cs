/*
 * Sets up the level-select screen from PlayerPrefs. A level key equal to 1 unlocks the next
 * level's play button and that level's info button. Each nonzero stored score is written into its
 * text field.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelProgressControl : MonoBehaviour
{
    public Button level2Btn;
    public Button level3Btn;
    public Button level1InfBtn;
    public Button level2InfBtn;
    public Button level3InfBtn;
    
    public Text level1Score;
    public Text level2Score;
    public Text level3Score;
    
    // Start is called before the first frame update
    void Start()
    {
        // Missing keys read as 0, so on a fresh save these buttons are disabled. Level 1's play
        // button is not touched here.
        if(PlayerPrefs.GetInt("Level1") == 1)
        {
            level2Btn.interactable = true;
            level1InfBtn.interactable = true;
        }
        else
        {
            //caso contrario eles seram desativados
            level2Btn.interactable = false;
            level1InfBtn.interactable = false;
        }
        Debug.Log(PlayerPrefs.GetInt("Level1"));

        //repetição da logica nos outros leveis
        if(PlayerPrefs.GetInt("Level2") == 1)
        {
            level3Btn.interactable = true;
            level2InfBtn.interactable = true;
        }
        else
        {
            level3Btn.interactable = false;
            level2InfBtn.interactable = false;
        }

        // No level follows level 3, so its key only enables its info button.
        if(PlayerPrefs.GetInt("Level3") == 1)
        {
            level3InfBtn.interactable = true;
        }
        else
        {
            level3InfBtn.interactable = false;
        }
        // A stored score of 0 leaves the text as authored, so a zero score looks the same as a
        // level never played. ResetSave writes exactly these zeros.
        if(PlayerPrefs.GetInt("Level1Score") != 0)
        {
            level1Score.text = PlayerPrefs.GetInt("Level1Score").ToString();
           
        }

        if(PlayerPrefs.GetInt("Level2Score") != 0)
        {
            level2Score.text = PlayerPrefs.GetInt("Level2Score").ToString();
        }

        if(PlayerPrefs.GetInt("Level3Score") != 0)
        {
            level3Score.text = PlayerPrefs.GetInt("Level3Score").ToString();
        }
    }
    
}
