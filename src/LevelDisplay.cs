/*
 * Fills in a result panel's chapter labels and stage markers once at start from the GameManager
 * values; only objects named "cgym" or "sbym" are affected, and both get the same treatment.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class LevelDisplay : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        if (this.gameObject.name == "cgym")      
        {
            this.gameObject.transform.Find("sgs").gameObject.transform.Find("gs").gameObject.GetComponent<Text>().text = GameObject.Find("GameManager").GetComponent<GameManager>().daguan.ToString();
            this.gameObject.transform.Find("xgs").gameObject.transform.Find("gs").gameObject.GetComponent<Text>().text = (GameObject.Find("GameManager").GetComponent<GameManager>().daguan + 1).ToString();
            // Enables the ggys image in "sgs (1)" through "sgs (SubStage)", e.g. SubStage 2 lights
            // the first two; a child must exist for each value up to SubStage.
            for (int i = 0; i < GameObject.Find("GameManager").GetComponent<GameManager>().SubStage; i++)
            {
                this.gameObject.transform.Find("sgs"+" ("+(i+1)+")").transform.Find("ggys").gameObject.GetComponent<Image>().enabled = true;        
            }
            
        }
        if (this.gameObject.name == "sbym")
        {
            // This label is reached through a scene-wide lookup by the name "sbym" rather than
            // through this object, so it writes to whichever active object with that name is found
            // first.
            GameObject.Find("sbym").gameObject.transform.Find("sgs").gameObject.transform.Find("gs").gameObject.GetComponent<Text>().text = GameObject.Find("GameManager").GetComponent<GameManager>().daguan.ToString();
            this.gameObject.transform.Find("xgs").gameObject.transform.Find("gs").gameObject.GetComponent<Text>().text = (GameObject.Find("GameManager").GetComponent<GameManager>().daguan + 1).ToString();
            for (int i = 0; i < GameObject.Find("GameManager").GetComponent<GameManager>().SubStage; i++)
            {
                this.gameObject.transform.Find("sgs" + " (" + (i + 1) + ")").transform.Find("ggys").gameObject.GetComponent<Image>().enabled = true;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
