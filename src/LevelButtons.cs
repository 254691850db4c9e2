/*
 * Button handlers for the level result and chapter screens. They read and write the daguan,
 * SubStage and AiMode values on the scene's GameManager object and persist them through the
 * SaveManager on Main Camera. Handlers that change progress save before loading a scene, so the
 * file already holds the new values when the next scene starts. Level scenes are picked at random
 * from build indices 1 to daguan, capped at 6, and scene 0 is the home screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class LevelButtons : MonoBehaviour
{
    public GameObject UnlockedPanel;
    public GameObject NextChapterPanel;
    public GameObject LockedPanel;
    // Start is called before the first frame update
    void Start()
    {
        // Only the object named "cgym" swaps panels, and only once SubStage has reached 3; any
        // other object leaves both panels as they were set in the scene.
        if(GameObject.Find("GameManager").GetComponent<GameManager>().SubStage>=3&&this.gameObject.name=="cgym")
        {
            UnlockedPanel.gameObject.SetActive(true);
            LockedPanel.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void ReturnToStart()//失败返回主页
    {
        // LoadGame runs after this reset and overwrites SubStage from the save file when one
        // loads, so the 1 only sticks if no readable save exists.
        GameObject.Find("GameManager").GetComponent<GameManager>().SubStage = 1;
        GameObject.Find("Main Camera").GetComponent<SaveManager>().LoadGame();
        SceneManager.LoadScene(0);

    }
    public void WatchAdRevive()//失败复活继续
    {
        GameObject.Find("Main Camera").GetComponent<RewardAdHandler>().UserOptToWatchAd();

    }
    public void AdvanceStage()//成功下一关
    {

        // At SubStage 3 this does nothing; the chapter rollover is left to CompleteLevel.
        if (GameObject.Find("GameManager").GetComponent<GameManager>().SubStage < 3)
        {
            GameObject.Find("GameManager").GetComponent<GameManager>().SubStage += 1;
            GameObject.Find("Main Camera").GetComponent<SaveManager>().SavaGame();
            // Random.Range with ints excludes the upper bound, so this yields 1 to daguan; with
            // daguan 8, the values 6, 7 and 8 all become scene 6.
            int levelIndex = Random.Range(1, GameObject.Find("GameManager").GetComponent<GameManager>().daguan + 1);
            if (levelIndex >= 6)
            {
                levelIndex = 6;
            }
            SceneManager.LoadScene(levelIndex);
        }
    }
    public void UpgradeChapter()
    {
        GameObject.Find("GameManager").GetComponent<GameManager>().daguan += 1;
        GameObject.Find("GameManager").GetComponent<GameManager>().SubStage = 1;
        GameObject.Find("Main Camera").GetComponent<SaveManager>().SavaGame();
        // The two labels show the current chapter and the next one, e.g. 4 and 5 after daguan goes
        // from 3 to 4.
        this.gameObject.transform.Find("sgs").gameObject.transform.Find("gs").gameObject.GetComponent<Text>().text = GameObject.Find("GameManager").GetComponent<GameManager>().daguan.ToString();
        this.gameObject.transform.Find("xgs").gameObject.transform.Find("gs").gameObject.GetComponent<Text>().text = (GameObject.Find("GameManager").GetComponent<GameManager>().daguan + 1).ToString();
        // Hides the ggys image in the children "sgs (1)" to "sgs (3)", clearing every stage marker
        // for the new chapter.
        for (int i = 0; i < 3; i++)
        {
            this.gameObject.transform.Find("sgs" + " (" + (i + 1) + ")").transform.Find("ggys").gameObject.GetComponent<Image>().enabled = false;
            Debug.Log(this.gameObject.transform.Find("sgs" + " (" + (i + 1) + ")").transform.Find("ggys").name);
        }
        NextChapterPanel.gameObject.SetActive(true);
        this.gameObject.SetActive(false);
    }
    public void ContinueLevel()
    {
        int levelIndex = Random.Range(1, GameObject.Find("GameManager").GetComponent<GameManager>().daguan + 1);
        if (levelIndex >= 6)
        {
            levelIndex = 6;
        }
        SceneManager.LoadScene(levelIndex);
    }
    public void CompleteLevel()//成功留空
    {
        // The increment is skipped while NextChapterPanel is showing, so a chapter already
        // advanced by UpgradeChapter is not counted again.
        if(GameObject.Find("GameManager").GetComponent<GameManager>().SubStage<3&&!NextChapterPanel.gameObject.activeInHierarchy)
        {
            GameObject.Find("GameManager").GetComponent<GameManager>().SubStage += 1;
        }
        // Rolls over the chapter. From SubStage 2 the increment above gives 3, which turns into
        // daguan + 1 and SubStage 1; from SubStage 1 it only reaches 2, and no rollover happens.
        if(GameObject.Find("GameManager").GetComponent<GameManager>().SubStage==3)
        {
            GameObject.Find("GameManager").GetComponent<GameManager>().daguan += 1;
            GameObject.Find("GameManager").GetComponent<GameManager>().SubStage = 1;
        }
        this.gameObject.transform.Find("sgs").gameObject.transform.Find("gs").gameObject.GetComponent<Text>().text = GameObject.Find("GameManager").GetComponent<GameManager>().daguan.ToString();
        this.gameObject.transform.Find("xgs").gameObject.transform.Find("gs").gameObject.GetComponent<Text>().text = (GameObject.Find("GameManager").GetComponent<GameManager>().daguan + 1).ToString();
        for (int i = 0; i < 3; i++)
        {
            this.gameObject.transform.Find("sgs" + " (" + (i + 1) + ")").transform.Find("ggys").gameObject.GetComponent<Image>().enabled = false;
            Debug.Log(this.gameObject.transform.Find("sgs" + " (" + (i + 1) + ")").transform.Find("ggys").name);
        }
        // Saved after the rollover so that the home scene reloads the updated chapter and stage.
        GameObject.Find("Main Camera").GetComponent<SaveManager>().SavaGame();
        SceneManager.LoadScene(0);

    }
    public void LoadHome()
    {
        SceneManager.LoadScene(0);
    }
    public void LoadRandomScene()
    {
        int levelIndex = Random.Range(1, GameObject.Find("GameManager").GetComponent<GameManager>().daguan + 1);
        if (levelIndex >= 6)
        {
            levelIndex = 6;
        }
        SceneManager.LoadScene(levelIndex);
    }
}
