using UnityEngine;
using UnityEngine.UI;
public class MarqueeScroller : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
        this.gameObject.transform.localPosition = Vector3.Lerp(this.gameObject.transform.localPosition, new Vector3(800, 797, 0), Time.deltaTime * 1f);
            }
}
