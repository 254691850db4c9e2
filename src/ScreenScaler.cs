using UnityEngine;

public class ScreenScaler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        float shuipingxishu = (float)Screen.width / 1080;
        float chuizhixishu = (float)Screen.height / 2280;
        float x = this.gameObject.transform.GetComponent<RectTransform>().anchoredPosition.x * shuipingxishu;
        float z = this.gameObject.transform.GetComponent<RectTransform>().anchoredPosition.y * chuizhixishu;
        this.gameObject.transform.localScale = new Vector3(this.gameObject.transform.localScale.x * shuipingxishu, this.gameObject.transform.localScale.y * chuizhixishu, 1);
        this.gameObject.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, z);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
