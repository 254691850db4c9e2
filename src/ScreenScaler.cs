using UnityEngine;

public class ScreenScaler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Scales relative to a 1080 by 2280 reference screen, once at start. On a 540 by 1140
        // screen both factors are 0.5, so anchoredPosition (200, 400) becomes (100, 200), the x
        // and y scale halve, and the z scale is set to 1.
        float horizontalScale = (float)Screen.width / 1080;
        float verticalScale = (float)Screen.height / 2280;
        float x = this.gameObject.transform.GetComponent<RectTransform>().anchoredPosition.x * horizontalScale;
        float y = this.gameObject.transform.GetComponent<RectTransform>().anchoredPosition.y * verticalScale;
        this.gameObject.transform.localScale = new Vector3(this.gameObject.transform.localScale.x * horizontalScale, this.gameObject.transform.localScale.y * verticalScale, 1);
        this.gameObject.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
