using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class OrbitRotator : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        this.transform.RotateAround(this.gameObject.transform.position, this.gameObject.transform.localPosition, 2);
    }
}
