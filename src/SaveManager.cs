/*
 * Persists GameManager's daguan, SubStage and AiMode as one JSON file under
 * Application.persistentDataPath and copies them back on load.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class SaveManager : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        

    }
    private Save CreateSaveGameObject()
    {
        Save save = new Save();
        save.Chapter = GameObject.Find("GameManager").GetComponent<GameManager>().daguan;
        save.Stage = GameObject.Find("GameManager").GetComponent<GameManager>().SubStage;
        save.isAi = GameObject.Find("GameManager").GetComponent<GameManager>().AiMode;
        return save;
    }
    public void SavaGame()
    {
        
        Save save = CreateSaveGameObject();  
        // Each call replaces the whole file, and only these three fields are written.
        File.WriteAllText(Application.persistentDataPath + "/gamesgqs.save", JsonUtility.ToJson(save));
     }
    public void LoadGame()
    {
        
        // With no file present, the GameManager values stay as they are, which is where callers
        // such as ReturnToStart get their defaults.
        if(File.Exists(Application.persistentDataPath + "/gamesgqs.save"))
        {            
            Save save;
            try
            {
                save = JsonUtility.FromJson<Save>(File.ReadAllText(Application.persistentDataPath + "/gamesgqs.save"));
            }
            catch (System.ArgumentException)
            {
                return;
            }
            if (save == null)
            {
                return;
            }
            GameObject.Find("GameManager").GetComponent<GameManager>().daguan = save.Chapter;
            GameObject.Find("GameManager").GetComponent<GameManager>().SubStage = save.Stage;
            GameObject.Find("GameManager").GetComponent<GameManager>().AiMode = save.isAi;
        }
    }   
}
