// Stand-in for NGUI's widgets (UIRect, UIWidget, UISprite, UITexture, UILabel, UIPanel, UIFont, UIRoot, UIViewport): they keep their state; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public class AnchorPoint
    {
        public Transform target;
        public float relative;

        public AnchorPoint() { }
        public AnchorPoint(float relative) { this.relative = relative; }
    }

    public AnchorPoint bottomAnchor = new AnchorPoint(0f);
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    public abstract float alpha { get; set; }

    public UIRoot root
    {
        get { return NGUITools.FindInParents<UIRoot>(gameObject); }
    }

    // Anchors place a widget on the screen; the stand-in has no screen, so there is nothing to update.
    public void UpdateAnchors()
    {
    }

    public void SetAnchor(Transform t)
    {
        bottomAnchor.target = topAnchor.target = t;
    }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int width = 100;
    int mHeight = 100;

    public virtual int height
    {
        get { return mHeight; }
        set { mHeight = value; }
    }

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
        transform.localScale = Vector3.one;
    }
}

public class UIBasicSprite : UIWidget
{
    float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}

public class UISprite : UIBasicSprite
{
    string mSpriteName;

    // A sprite of placeholder art (no prefab) is named after its object until the code names it.
    public string spriteName
    {
        get { return mSpriteName ?? (gameObject.IsPlaceholder ? name : null); }
        set { mSpriteName = value; }
    }
}

public class UITexture : UIBasicSprite
{
}

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    string mText = "";
    public UIFont bitmapFont;
    public Overflow overflowMethod = Overflow.ShrinkContent;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    // A ResizeHeight label is as tall as its lines (NGUI's default 16 px font); so is one of placeholder art.
    public override int height
    {
        get
        {
            bool resize = overflowMethod == Overflow.ResizeHeight || overflowMethod == Overflow.ResizeFreely || gameObject.IsPlaceholder;
            return resize ? mText.Split('\n').Length * 16 : base.height;
        }
        set { base.height = value; }
    }

    // Characters cut from the front to fit; without font metrics every text fits.
    public int CalculateOffsetToFit(string text)
    {
        return 0;
    }
}

public class UIPanel : UIRect
{
    float mAlpha = 1f;
    public Vector2 clipOffset;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }
}

public class UIFont : MonoBehaviour
{
}

public class UIRoot : MonoBehaviour
{
}

public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
}
