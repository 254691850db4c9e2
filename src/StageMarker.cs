/*
 * Places a stage marker image in one of three horizontal slots (-110, 0 or +110), chosen from
 * GameManager's SubStage, with the behaviour picked by the name of the parent object. Under "xyg"
 * and "fuhuo" this happens once in Start; under "Canvas" it repeats every frame, so the marker
 * follows SubStage changes. SubStage values outside 1 to 3 leave the marker where it was.
 */
using UnityEngine;
using UnityEngine.UI;
public class StageMarker : MonoBehaviour
{
    private void Awake()
    {      
    }
    // Start is called before the first frame update
    void Start()
    {
       
        // Under "xyg" the marker sits one slot to the right of the "fuhuo" layout, and at SubStage
        // 3 it is hidden instead of moved.
        if (this.gameObject.transform.parent.name == "xyg")
        {
            if (GameObject.Find("GameManager").GetComponent<GameManager>().SubStage == 1)
            {
                this.gameObject.transform.GetComponent<Image>().enabled = true;
                this.gameObject.transform.localPosition = new Vector3(0, 126.9f, 0);
            }
            if (GameObject.Find("GameManager").GetComponent<GameManager>().SubStage == 2)
            {
                this.gameObject.transform.GetComponent<Image>().enabled = true;
                this.gameObject.transform.localPosition = new Vector3(+110, 126.9f, 0);
            }
            if (GameObject.Find("GameManager").GetComponent<GameManager>().SubStage == 3)
            {
                this.gameObject.transform.GetComponent<Image>().enabled = false;
            }
        }
        else if (this.gameObject.transform.parent.name == "fuhuo")
        {
            // Only the position changes here; the image's enabled state is left as it was.
            if (GameObject.Find("GameManager").GetComponent<GameManager>().SubStage == 1)
            {
                this.gameObject.transform.localPosition = new Vector3(-110, 126.9f, 0);
            }
            if (GameObject.Find("GameManager").GetComponent<GameManager>().SubStage == 2)
            {
                this.gameObject.transform.localPosition = new Vector3(0,126.9f, 0);
            }
            if (GameObject.Find("GameManager").GetComponent<GameManager>().SubStage == 3)
            {
                this.gameObject.transform.localPosition = new Vector3(+110, 126.9f, 0);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Any parent name other than "Canvas" makes Update do nothing, and under "Canvas" the
        // image is re-enabled every frame for stages 1 to 3.
        if (this.gameObject.transform.parent.name == "Canvas" )
        {
            if (GameObject.Find("GameManager").GetComponent<GameManager>().SubStage == 1)
            {
                this.gameObject.transform.GetComponent<Image>().enabled = true;
                this.gameObject.transform.localPosition = new Vector3(-110,363, 0);
            }
            if (GameObject.Find("GameManager").GetComponent<GameManager>().SubStage == 2)
            {
                this.gameObject.transform.GetComponent<Image>().enabled = true;
                this.gameObject.transform.localPosition = new Vector3(0,363, 0);
            }
            if (GameObject.Find("GameManager").GetComponent<GameManager>().SubStage == 3)
            {
                this.gameObject.transform.GetComponent<Image>().enabled = true;
                this.gameObject.transform.localPosition = new Vector3(+110,363, 0);
            }
        }

    }
}
