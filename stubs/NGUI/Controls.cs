// Stand-in for NGUI's UIInput, UIButton, UIToggle and UISlider: plain C# written for this project from
// the game's calls and the host's needs, not NGUI's code. There is no touch or keyboard: the host sets
// UIInput.value, and sends "OnClick" to buttons and toggles.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A text field: its label shows the value, or the default text while the value is empty and
/// the field is not selected. Changing the value runs onChange.</summary>
public class UIInput : MonoBehaviour
{
    static UIInput mSelection;

    public UILabel label;
    public string defaultText;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] protected string mValue = "";

    bool mInit;

    void Init()
    {
        // the default text is what the label shows before anything is typed
        if (mInit || label == null) return;
        mInit = true;
        if (string.IsNullOrEmpty(defaultText)) defaultText = label.text;
    }

    // as NGUI's Start, the label keeps what it shows until the value changes
    protected virtual void Awake() { Init(); }

    public string value
    {
        get { return mValue; }
        set
        {
            Init();
            value = value ?? "";
            if (value == mValue) return;
            mValue = value;
            UpdateLabel();
            EventDelegate.Execute(onChange);
        }
    }

    public bool isSelected
    {
        get { return mSelection == this; }
        set
        {
            Init();
            if (value) mSelection = this;
            else if (mSelection == this) mSelection = null;
            UpdateLabel();
        }
    }

    public void UpdateLabel()
    {
        if (label == null) return;
        label.text = string.IsNullOrEmpty(mValue) && !isSelected ? defaultText ?? "" : mValue;
    }

    protected virtual void OnDisable() { if (mSelection == this) mSelection = null; }
}

/// <summary>A button: "OnClick" runs onClick while enabled; normalSprite is shown on its sprite.</summary>
public class UIButton : MonoBehaviour
{
    public GameObject tweenTarget;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    [SerializeField] protected string mNormalSprite;

    UISprite Sprite()
    {
        var go = tweenTarget != null ? tweenTarget : gameObject;
        return go.GetComponent<UISprite>();
    }

    protected virtual void Awake()
    {
        var sp = Sprite();
        if (string.IsNullOrEmpty(mNormalSprite) && sp != null) mNormalSprite = sp.spriteName;
    }

    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            var sp = Sprite();
            if (sp != null) sp.spriteName = value;
        }
    }

    /// <summary>Clickable: the component is enabled and its collider (if any) is on.</summary>
    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            var col = GetComponent<Collider>();
            if (col != null) return col.enabled;
            var col2 = GetComponent<Collider2D>();
            return col2 == null || col2.enabled;
        }
    }

    protected virtual void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}

/// <summary>A check box: "OnClick" flips value (a toggle of a group only turns on, turning the others
/// of the group off); a change runs onChange and shows activeSprite (alpha 1) or hides it (alpha 0).</summary>
public class UIToggle : MonoBehaviour
{
    static readonly List<UIToggle> mList = new List<UIToggle>();

    public int group;
    public UIWidget activeSprite;
    public bool startsActive;
    public bool optionCanBeNone;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive;
    bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) { startsActive = value; return; }
            if (group == 0 || value || optionCanBeNone || !mIsActive) Set(value);
        }
    }

    protected virtual void OnEnable() { if (!mList.Contains(this)) mList.Add(this); }
    protected virtual void OnDisable() { mList.Remove(this); }

    protected virtual void Start()
    {
        mStarted = true;
        mIsActive = startsActive;
        if (activeSprite != null) activeSprite.alpha = mIsActive ? 1f : 0f;
    }

    protected virtual void OnClick()
    {
        if (enabled) value = !value;
    }

    void Set(bool state)
    {
        if (mIsActive == state) return;
        if (state && group != 0)
            foreach (var other in mList.ToArray())
                if (other != this && other.group == group && other.mStarted) other.Set(false);
        mIsActive = state;
        if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
        EventDelegate.Execute(onChange);
    }
}

/// <summary>A slider or progress bar: value 0..1, shown as the fill of its foreground sprite; a change runs onChange.</summary>
public class UISlider : MonoBehaviour
{
    public UIWidget foregroundWidget;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] protected float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue) return;
            mValue = v;
            ForceUpdate();
            EventDelegate.Execute(onChange);
        }
    }

    public void ForceUpdate()
    {
        if (foregroundWidget is UISprite sp) sp.fillAmount = mValue;
    }

    protected virtual void Start() { ForceUpdate(); }
}
