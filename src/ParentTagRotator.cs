using UnityEngine;
using UnityEngine.UI;
public class ParentTagRotator : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(this.gameObject.transform.parent.tag == "WFQZ")
        {
            this.gameObject.transform.eulerAngles = new Vector3(90, 0, 0);
        }
        if(this.gameObject.transform.parent.tag == "DFQZ")
        {
            this.gameObject.transform.eulerAngles = new Vector3(90, -180, 0);
        }
    }
}
