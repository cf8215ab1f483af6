/*
 * Turns pointer presses on a UI element into either a tap or a long press. A press resets the
 * countdown. Update waits delay seconds, then fires onLongPressHandle about every interval seconds
 * while the pointer is held, and fires onLongPressOnceHandle on the first of those. Releasing
 * fires onTapHandle only if no long press fired during that press; leaving the element just ends
 * the press.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;


/// <summary> 
/// ContinuedPress 类“长按继续执行Event”的效果 
/// 支持Onclick事件和LongPress事件区分 
/// </summary>  
public class ShopSkillButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    float m_Delay; //指针按下时间  
    bool isPointDown;
    bool isHandleLongPressOnceCompletion;
    private float lastInvokeTime;
    public float interval = 0.1f;
    public float delay = 1.0f; //延迟（供外部调用者设置的长按触发 初始化值）  
    public UnityEvent onLongPressHandle = new UnityEvent();
    public UnityEvent onLongPressOnceHandle = new UnityEvent();
    public UnityEvent onTapHandle = new UnityEvent();

    // Use this for initialization  
    void Start()
    {
        m_Delay = delay;
    }

    // Update is called once per frame  
    void Update()
    {
        if (isPointDown)
        {
            // Counts the delay down while held, and nothing fires until it runs out. Example:
            // delay 1 and interval 0.1, held for 1.5 seconds, fire the repeat event at about 1
            // second and then on each frame more than 0.1 seconds after the last, about five times
            // in all.
            if ((m_Delay -= Time.deltaTime) > 0) return;

            if ((Time.time - lastInvokeTime) > interval)
            {
                onLongPressHandle.Invoke();
                if (isHandleLongPressOnceCompletion == false)
                {
                    onLongPressOnceHandle.Invoke();
                    isHandleLongPressOnceCompletion = true;
                }
                lastInvokeTime = Time.time;
            }
        }
    }
    public void SkillButtonClickHandle()
    {
        print("click");
    }
    public void SkillButtonLongPressOnceHandle()
    {
        print("longPress");
    }
    public void OnPointerDown(PointerEventData eventData)//按下时执行一次  
    {
        isPointDown = true;
        // Cleared on each press, so every press can fire the once event and decide between tap and
        // long press afresh.
        isHandleLongPressOnceCompletion = false;
        m_Delay = delay;
    }

    public void OnPointerUp(PointerEventData eventData)//松开执行一次  
    {
        isPointDown = false;
        //若LongPress处理未执行（isHandleLongPressOnceCompletion == false) , 则Click事件执行 
        if (isHandleLongPressOnceCompletion == false)
        {
            onTapHandle.Invoke();
        }
        m_Delay = delay;
    }

    public void OnPointerExit(PointerEventData eventData)//按下后移出组件执行一次  
    {
        isPointDown = false;
        m_Delay = delay;
    }
}
