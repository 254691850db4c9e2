/*
 * Sweeps the object sideways each frame, but only while local z equals exactly 4.485 or -4.485.
 */
using UnityEngine;

public class PingPongMover : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (this.gameObject.transform.localPosition.z==4.485f)
        {
            // PingPong(t*2, 3) runs 0 to 3 and back, so x sweeps between -1.5 and 1.5.
            this.gameObject.transform.localPosition = new Vector3(-1.5f + Mathf.PingPong(Time.time * 2, 3), -1.71f, 4.485f);
        }
        if (this.gameObject.transform.localPosition.z==-4.485f)
        {
            this.gameObject.transform.localPosition = new Vector3(1.5f - Mathf.PingPong(Time.time * 2, 3), -1.71f, -4.485f);
        }
    }
}
