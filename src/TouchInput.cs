/*
 * Turns pointer and keyboard input into steering and boost events: onDrag carries a heading in
 * radians and onRush turns boost on or off. In touchMode 0, the initial value, Update takes the
 * heading each frame from the mouse offset from screen centre, Space drives boost and Q/W press
 * the item buttons. In touch modes, set to 2 on mobile, PointDown, Move and PointUp receive
 * BaseEventData from UI event handlers and steer from one finger on the stick's half of the
 * screen. After a release, Update fades the stick out and then deactivates it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
public class TouchInput : MonoBehaviour
{
    private Vector2 touchBegin = new Vector2();
    private Vector2 stickBegin = new Vector2();
    public GameObject stick;
    public GameObject circleSmall;
    public GameObject item1Button;
    public GameObject item2Button;
    public GameController gameController;
    private GameObject boost;
    private bool isTouching = false;
    private int touchId;
    private int touchMode = 0;
    private bool hideStick = false;
    private float startTime;
    private float dragDistance;
    private bool stickLeft = true;
    /// <summary>
    /// Resting alpha of the stick's background image; the fade in Update counts down from this
    /// value.
    /// </summary>
    private float stickAlpha = 5f / 51;
    private Image DirArrowsImage;
    public float fadeTimeTrigger;
    public float fadeTime = 2;
    public bool isStart = false;
    [SerializeField]
    GameObject DirArrows;
    void Awake()
    {
        DirArrowsImage = DirArrows.GetComponent<Image>();
        // Only the default mode 0 is replaced on mobile, and InitPosition runs here with whatever
        // mode is set at this point.
        if (Application.isMobilePlatform && touchMode == 0)
        {
            touchMode = 2;
        }
        transform.localPosition = new Vector2(0, 0);
        stick = GameObject.Find("Stick");
        boost = GameObject.Find("Boost");
        gameController = GameObject.Find("MainController").GetComponent<GameController>();

        stickBegin = stick.transform.localPosition;
        // Knob travel radius, a quarter of the stick width, which Move uses to clamp circleSmall.
        dragDistance = stick.GetComponent<RectTransform>().rect.width / 4;
        InitPosition();
    }
    public delegate void OnDragHandler(float rad);
    public event OnDragHandler onDrag;
    public event Action<bool> onRush;
    public void SetHideStick()
    {
        Invoke("HideStick", 3);
    }
    public void SetStickLeft(bool isLeft)
    {
        stickLeft = isLeft;
        InitPosition();
    }
    public void SetTouchMode(int Mode)
    {
        touchMode = Mode;
    }
    void InitPosition()
    {
        if (touchMode == 0)
        {
            touchBegin = new Vector2(Screen.width / 2, Screen.height / 2);
        }
        else
        {
            // Mirrors the controls when the stick's side (the sign of stickBegin.x) disagrees with
            // stickLeft. With stickBegin.x = 300 and stickLeft true, the stick moves to x = -300,
            // and boost and both item buttons flip to the negative of their own x.
            if ((stickLeft && stickBegin.x > 0) || (!stickLeft && stickBegin.x < 0))
            {
                stickBegin = new Vector2(-stickBegin.x, stickBegin.y);
                stick.transform.localPosition = new Vector2(-stick.transform.localPosition.x, stick.transform.localPosition.y);
                boost.transform.localPosition = new Vector2(-boost.transform.localPosition.x, boost.transform.localPosition.y);
                item1Button.transform.localPosition = new Vector2(-item1Button.transform.localPosition.x, item1Button.transform.localPosition.y);
                item2Button.transform.localPosition = new Vector2(-item2Button.transform.localPosition.x, item2Button.transform.localPosition.y);
            }
        }
    }
    void Update()
    {
        if (touchMode == 0)
        {
            Vector3 mousePosition = Input.mousePosition;
            // The offset from screen centre gives the heading, and onDrag fires every frame in
            // this mode even when the mouse is still.
            float rad = Helps.GetRadian(new Vector2(mousePosition.x - touchBegin.x, mousePosition.y - touchBegin.y));
            SetArrows(new Vector2(mousePosition.x - touchBegin.x, mousePosition.y - touchBegin.y));
            if (onDrag != null)
            {
                onDrag(rad);
            }
            if (!Application.isMobilePlatform)
            {
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    onRush(true);
                }
                if (Input.GetKeyUp(KeyCode.Space))
                {
                    onRush(false);
                }
            }
            if (Input.GetKeyDown(KeyCode.Q))
            {
                item1Button.GetComponent<ItemController>().OnClick();
            }
            if (Input.GetKeyDown(KeyCode.W))
            {
                item2Button.GetComponent<ItemController>().OnClick();
            }
        }
        if (hideStick == true)
        {
            // The trigger grows by a quarter of Time.deltaTime per frame, so with fadeTime 2 the
            // whole branch lasts about 8 seconds. The knob's alpha of 1 − 10·t is gone at t = 0.1,
            // and the background's alpha of stickAlpha − t/2 is gone near t = 0.2.
            fadeTimeTrigger += Time.deltaTime / 4;
            if (fadeTimeTrigger >= 0 && fadeTimeTrigger < fadeTime)
            {
                stick.GetComponent<Image>().color = new Color(1, 1, 1, stickAlpha - fadeTimeTrigger / fadeTime);
                stick.transform.Find("CircleSmall").GetComponent<Image>().color = new Color(1, 1, 1, 1 - fadeTimeTrigger / fadeTime * 20);
                
            }
            else
            {
                // Once the trigger reaches fadeTime, the stick is deactivated and its colours and
                // trigger are reset, so PointDown can show it again.
                hideStick = false;
                stick.SetActive(false);
                stick.GetComponent<Image>().color = new Color(1, 1, 1, stickAlpha);
                stick.transform.Find("CircleSmall").GetComponent<Image>().color = new Color(1, 1, 1, 1);

                fadeTimeTrigger = 0f;
            }
        }
    }
    void OnEnable()
    {
        if (PlayerPrefsMgr.IsPlayGameArrow == 0)
        {
            DirArrows.SetActive(true);
        }
        else
        {
            DirArrows.SetActive(false);
        }
        // In touch modes the arrows start invisible and are faded in by PointDown.
        if (touchMode != 0)
            DirArrowsImage.canvasRenderer.SetAlpha(0);
        // Re-enabling puts the stick back at its stored start, recentres the knob and drops any
        // touch in progress.
        stick.transform.localPosition = stickBegin;
        circleSmall.transform.localPosition = Vector3.zero;
        isTouching = false;
    }

    void OnDisable()
    {
        DirArrows.SetActive(false);
    }
    public void PointDown(BaseEventData baseEventData)
    {
        // Cancels a pending HideStick from SetHideStick, so a new touch keeps the stick visible.
        CancelInvoke();
        stick.SetActive(true);
        // A press during a fade restores full colours at once.
        if (hideStick == true)
        {
            stick.GetComponent<Image>().color = new Color(1, 1, 1, stickAlpha);
            stick.transform.Find("CircleSmall").GetComponent<Image>().color = new Color(1, 1, 1, 1);
            fadeTimeTrigger = 0f;
            hideStick = false;
        }
        if (touchMode == 0)
        {
            onRush(true);
        }
        else
        {
            Vector2 position = (baseEventData as PointerEventData).position;
            // Only a press on the stick's half of the screen starts steering. Its pointer id is
            // stored, so Move and PointUp ignore other fingers.
            if ((stickLeft && position.x < Screen.width / 2) || (!stickLeft && position.x > Screen.width / 2))
            {
                DirArrows.GetComponent<Image>().CrossFadeAlpha(1, 0.5f, true);
                touchId = (baseEventData as PointerEventData).pointerId;
                isTouching = true;
                // In mode 2 the stick follows the finger over 0.05 s and steering is measured from
                // the press point. Other modes keep the stick fixed, measure from its centre and
                // steer at once through Move.
                if (touchMode == 2)
                {
                    stick.transform.DOKill();
                    stick.transform.DOMove(position, 0.05f);
                    touchBegin = position;
                }
                else
                {
                    touchBegin = stick.transform.position;
                    Move(baseEventData);
                }
            }
        }
    }
    public void PointUp(BaseEventData baseEventData)
    {
        // Releasing starts the fade; releasing the steering finger also ends steering and recentres the knob.
        hideStick = true;
        if (touchMode == 0)
        {
            onRush(false);
        }
        else
        {
            if (isTouching && touchId == (baseEventData as PointerEventData).pointerId)
            {
                isTouching = false;
                circleSmall.transform.DOKill();
                circleSmall.transform.localPosition = Vector3.zero;
            }
        }
    }
    public void HideStick()
    {
        hideStick = true;
    }
    public void Completion()
    {
        stick.GetComponent<Image>().color = new Color(0, 0, 0, 0);
    }
    public void Move(BaseEventData baseEventData)
    {
        if (touchMode != 0)
        {
            if (isTouching && touchId == (baseEventData as PointerEventData).pointerId)
            {
                Vector2 position = (baseEventData as PointerEventData).position;
                // Both coordinates must differ from the origin. With origin (100,100), a move to
                // (150,100) sends no update.
                if (position.x != touchBegin.x && position.y != touchBegin.y)
                {
                    Vector2 dir = new Vector2(position.x - touchBegin.x, position.y - touchBegin.y);
                    float rad = Helps.GetRadian(dir);
                    circleSmall.transform.DOKill();
                    // The knob follows the offset, clamped to dragDistance. With a stick width of
                    // 200, dragDistance is 50, so offset (120,0) places the knob at (50,0).
                    circleSmall.transform.localPosition = Vector2.ClampMagnitude(dir, dragDistance);
                    SetArrows(new Vector2(position.x - touchBegin.x, position.y - touchBegin.y));
                    if (onDrag != null)
                    {
                        onDrag(rad);
                    }
                }
            }
        }
    }
    void SetArrows(Vector2 dir)
    {
        float ro = Helps.GetDegrees(dir);
        // The arrows sit around the screen centre, not touchBegin, at the offset capped to a
        // quarter of the screen width. On a 1000-px screen, offset (0,400) is scaled by 0.625 and
        // puts them at centre + (0,250).
        Vector2 touchbegin = new Vector2(Screen.width / 2, Screen.height / 2);
        if (dir.magnitude <= Screen.width / 4)
            DirArrows.transform.position =
                new Vector3((touchbegin.x + dir.x), (touchbegin.y + dir.y), 0);

        else
        {
            DirArrows.transform.position =
                new Vector3((touchbegin.x + dir.x * (Screen.width / (4 * dir.magnitude))), (touchbegin.y + dir.y * (Screen.width / (4 * dir.magnitude))), 0);
        }
        // The arrow image is rotated along the offset using GetDegrees' 0–360 angle.
        DirArrows.transform.rotation = Quaternion.Euler(0, 0, ro);
    }
    void FadeArrows()
    {
        DirArrows.GetComponent<Image>().CrossFadeAlpha(0, 0.5f, true);
        float radian = DirArrows.transform.rotation.z;
        var offset = new Vector3(Mathf.Cos(radian * Mathf.Deg2Rad), Mathf.Sin(radian * Mathf.Deg2Rad), 0);
        iTween.MoveBy(DirArrows, 200 * offset, 0.5f);
    }
}
