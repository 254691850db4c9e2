/*
 * Turns a mouse or touch drag into left or right yaw of this object, using IMGUI events in OnGUI
 * and only while GameManager.Manager.SfxEnabled is false. The drag is sampled every offsetTime
 * seconds, and each sample is classified by its dominant axis. A 2 degree turn is applied only
 * when two samples in a row point the same horizontal way.
 */
using UnityEngine;
using UnityEngine.UI;
public class SwipeDetector : MonoBehaviour
{
    enum slideVector//用来标识滑动方向
    {
        nullVector,
        Up,
        down,
        left,
        right
    }

    private slideVector currentVector;//当前滑动方向
    private Vector2 start=Vector2.zero;//开始触及位置
    private Vector2 end=Vector2.zero;//结束点
    private float timer;//计时
    public float offsetTime=0.01f;//刷新方向的时间
      private void OnGUI()//当窗口重新绘制或事件发生时调用
    {
        if (!GameManager.Manager.SfxEnabled)
        {
            if (Event.current.type == EventType.MouseDown)//获取鼠标按下位置
                start = Event.current.mousePosition;//记录开始点


            if (Event.current.type == EventType.MouseDrag)
            {
                // Time.deltaTime is added once per drag event rather than once per frame, so
                // several drag events in one frame each count toward offsetTime.
                timer += Time.deltaTime;
                //每隔0.01秒进行一次计算（可以外部设定时间）
                if (timer > offsetTime)
                {
                    //记录实时坐标
                    end = Event.current.mousePosition;

                    //计算偏移坐标
                    Vector2 offset = start - end;//偏移坐标

                    // The offset is start minus end, so a positive dx means the pointer moved
                    // left; GUI coordinates grow downward, so a positive dy means it moved up.
                    float dx = offset.x;// X轴
                    float dy = offset.y; // Y轴

                    //判断X轴和Y轴，按照距离偏移划定滑动方向
                       if ((dy < dx) && (dy > -dx))
                    {
                        // Left means dx is greater than |dy|: a move from (100, 50) to (80, 52)
                        // gives offset (20, -2). The first left sample only records the direction,
                        // and rotation starts from the second.
                        if (currentVector == slideVector.left)
                        {
                            this.gameObject.transform.eulerAngles = new Vector3(this.gameObject.transform.eulerAngles.x, this.gameObject.transform.eulerAngles.y +2, this.gameObject.transform.eulerAngles.z);
                        }
                        Debug.Log("left");
                        currentVector = slideVector.left;
                    }

                    else if ((dy > dx) && (dy < -dx))
                    {
                        if (currentVector == slideVector.right)
                        {
                            this.gameObject.transform.eulerAngles = new Vector3(this.gameObject.transform.eulerAngles.x, this.gameObject.transform.eulerAngles.y - 2, this.gameObject.transform.eulerAngles.z);
                        }
                        Debug.Log("right");
                        currentVector = slideVector.right;
                    }

                    else if ((dy > dx) && (dy > -dx))
                    {
                        Debug.Log("up");
                        currentVector = slideVector.Up;
                    }

                    else if ((dy < dx) && (dy < -dx))
                    {
                        Debug.Log("down");
                        currentVector = slideVector.down;
                    }

                    // This runs even when no branch matched, as with equal |dx| and |dy| or no
                    // movement at all, and in that case the previous direction is kept.
                    timer = 0;//清零计时器

                    start = end;//实时点，记录下一次方向得start
                }
            }


            // Because the direction is cleared here, the next drag needs one horizontal sample
            // before it rotates again.
            if (Event.current.type == EventType.MouseUp)
                currentVector = slideVector.nullVector;//滑动结束，清空方向
        }
    }

}
