// Stand-in for NGUI's UIRect/UIWidget/UILabel/UISprite/UITexture/UIAtlas/UIPanel/UISpriteAnimation:
// plain C# written for this project from the game's calls, not NGUI's code. Widgets hold their state
// (text, sprite name, colour, size...) in serialized fields so that Instantiate copies it; nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
    public Transform cachedTransform { get { return transform; } }
    public GameObject cachedGameObject { get { return gameObject; } }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;

    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public int width { get { return mWidth; } set { mWidth = value; } }
    public int height { get { return mHeight; } set { mHeight = value; } }
    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

    /// <summary>Where the pivot sits within the rectangle: x 0 left .. 1 right, y 0 bottom .. 1 top.</summary>
    public static Vector2 PivotOffset(Pivot p)
    {
        float x = p == Pivot.TopLeft || p == Pivot.Left || p == Pivot.BottomLeft ? 0f
                : p == Pivot.TopRight || p == Pivot.Right || p == Pivot.BottomRight ? 1f : 0.5f;
        float y = p == Pivot.TopLeft || p == Pivot.Top || p == Pivot.TopRight ? 1f
                : p == Pivot.BottomLeft || p == Pivot.Bottom || p == Pivot.BottomRight ? 0f : 0.5f;
        return new Vector2(x, y);
    }

    /// <summary>The four corners (bottom-left, top-left, top-right, bottom-right) in world space.</summary>
    public Vector3[] worldCorners
    {
        get
        {
            var po = PivotOffset(mPivot);
            float x0 = -po.x * mWidth, y0 = -po.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
            var t = transform;
            return new[] { t.TransformPoint(x0, y0, 0f), t.TransformPoint(x0, y1, 0f), t.TransformPoint(x1, y1, 0f), t.TransformPoint(x1, y0, 0f) };
        }
    }

    /// <summary>Sets the native size when it is known, rounds the position to whole pixels and resets the scale.</summary>
    public virtual void MakePixelPerfect()
    {
        var t = transform;
        var p = t.localPosition;
        t.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
        var s = t.localScale;
        t.localScale = new Vector3(Mathf.Sign(s.x), Mathf.Sign(s.y), 1f);
    }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";
    public string text { get { return mText; } set { mText = value ?? ""; } }
}

/// <summary>An atlas with no images: only the names of its sprites (used by UISpriteAnimation).</summary>
public class UIAtlas : MonoBehaviour
{
    public List<string> spriteNames = new List<string>();
}

public class UISprite : UIWidget
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName = "";
    [SerializeField] float mFillAmount = 1f;

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
    [SerializeField] Texture mTexture;
    public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mTexture != null) { mWidth = mTexture.width; mHeight = mTexture.height; }
    }
}

/// <summary>A panel: its own alpha (separate from its widgets'), and a view of the screen's size that
/// the scroll views move by changing clipOffset.</summary>
public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;
    public Vector2 clipOffset;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public float width { get { return GetViewSize().x; } }
    public float height { get { return GetViewSize().y; } }

    /// <summary>The view's size: the screen's, as the panel does not clip.</summary>
    public Vector2 GetViewSize()
    {
        return new Vector2(Screen.width, Screen.height);
    }

    /// <summary>The centre of the visible region, in the panel's local space.</summary>
    public Vector3 viewCenter
    {
        get
        {
            return new Vector3(clipOffset.x, clipOffset.y, 0f);
        }
    }
}

/// <summary>Cycles the UISprite on the same object through the atlas sprites whose names start with
/// namePrefix, framesPerSecond frames a second; a non-looping animation stops after the last frame.</summary>
[RequireComponent(typeof(UISprite))]
public class UISpriteAnimation : MonoBehaviour
{
    [SerializeField] protected int mFPS = 30;
    [SerializeField] protected string mPrefix = "";
    [SerializeField] protected bool mLoop = true;

    UISprite mSprite;
    UIAtlas mBuiltFrom;
    List<string> mSpriteNames;
    int mIndex;
    float mDelta;
    bool mActive = true;

    public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }
    public string namePrefix { get { return mPrefix; } set { if (mPrefix != value) { mPrefix = value ?? ""; mSpriteNames = null; } } }
    public bool loop { get { return mLoop; } set { mLoop = value; } }
    public bool isPlaying { get { return mActive; } }

    List<string> Frames()
    {
        if (mSprite == null) mSprite = GetComponent<UISprite>();
        var atlas = mSprite == null ? null : mSprite.atlas;
        if (mSpriteNames == null || mBuiltFrom != atlas)
        {
            mBuiltFrom = atlas;
            mSpriteNames = atlas == null ? new List<string>()
                : atlas.spriteNames.Where(n => string.IsNullOrEmpty(mPrefix) || n.StartsWith(mPrefix)).OrderBy(n => n, System.StringComparer.Ordinal).ToList();
        }
        return mSpriteNames;
    }

    protected virtual void Start() { Frames(); }

    protected virtual void Update()
    {
        if (!mActive) return;
        var list = Frames();
        if (list.Count == 0) { mActive = false; return; }   // nothing to play
        if (mFPS <= 0) return;
        mDelta += Time.unscaledDeltaTime;
        float rate = 1f / mFPS;
        while (mActive && mDelta >= rate)
        {
            mDelta -= rate;
            if (++mIndex >= list.Count)
            {
                mIndex = 0;
                mActive = mLoop;
            }
            if (mActive) mSprite.spriteName = list[mIndex];
        }
    }

    public void Play() { mActive = true; }
    public void Pause() { mActive = false; }

    public void ResetToBeginning()
    {
        mActive = true;
        mIndex = 0;
        mDelta = 0f;
        var list = Frames();
        if (mSprite != null && list.Count > 0) mSprite.spriteName = list[0];
    }
}
