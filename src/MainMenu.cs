/*
 * Menu button handlers that set the mode flag on GameManager, save, and then load the mode-select
 * scene, the first level, or a random level from build indices 1 to daguan, capped at 6.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class MainMenu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void LoadIntroScene()//模式选择
    {
        SceneManager.LoadScene("yxms");
    }
    public void StartRandomLevel()
    {
        // The mode flag is saved before the scene load so that the new scene and the save file
        // agree on it.
        GameObject.Find("GameManager").GetComponent<GameManager>().AiMode = false;
        GameObject.Find("Main Camera").GetComponent<SaveManager>().SavaGame();
        int levelIndex = Random.Range(1, GameObject.Find("GameManager").GetComponent<GameManager>().daguan + 1);
        if (levelIndex >= 6)
        {
            levelIndex = 6;
        }
        SceneManager.LoadScene(levelIndex);
    }
    public void StartGame()
    {
        // daguan 0 is what a fresh game holds, so it is set up as chapter 1, stage 1 and sent to
        // scene 1 rather than to a random level.
        if(GameObject.Find("GameManager").GetComponent<GameManager>().daguan==0)
        {
            GameObject.Find("GameManager").GetComponent<GameManager>().daguan = 1;
            GameObject.Find("GameManager").GetComponent<GameManager>().SubStage = 1;
            GameObject.Find("GameManager").GetComponent<GameManager>().AiMode = true;
            GameObject.Find("Main Camera").GetComponent<SaveManager>().SavaGame();
            SceneManager.LoadScene(1);
        }
        else
        {
            int levelIndex = Random.Range(1, GameObject.Find("GameManager").GetComponent<GameManager>().daguan+1);
            if(levelIndex>=6)
            {
                levelIndex= 6;
            }
            GameObject.Find("GameManager").GetComponent<GameManager>().AiMode = true;
            GameObject.Find("Main Camera").GetComponent<SaveManager>().SavaGame();
            SceneManager.LoadScene(levelIndex);
        }
    }

}
