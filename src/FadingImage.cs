/*
 * Pulses its Image's alpha every frame while keeping the colour white.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadingImage : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
	 
        if (this.gameObject.GetComponent<Image>() != null)
        {
            // Alpha climbs from 0 to 1 over 255/400, about 0.64 s, then falls back.
            this.gameObject.GetComponent<Image>().color = new Color(1, 1, 1, Mathf.PingPong(Time.time*400, 255) / 255f);
        }
    }
}
