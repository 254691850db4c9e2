using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class Bobber : MonoBehaviour
{
    float baseY = 0;
    // Start is called before the first frame update
    void Start()
    {
         baseY = this.gameObject.transform.localPosition.y;
    }

    // Update is called once per frame
    void Update()
    {
        
        this.gameObject.transform.localPosition = new Vector3(this.gameObject.transform.localPosition.x, baseY+Mathf.PingPong(Time.time * 50, 30), this.gameObject.transform.localPosition.z);
    
    }
}
