using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class FloorClamp : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (gameObject.transform.localPosition.y >= -1.7f)
        {
            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, -1.75f, gameObject.transform.localPosition.z);
        }
    }
}
