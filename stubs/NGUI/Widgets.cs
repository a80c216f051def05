// Replacement for NGUI's widgets: rects with anchors that place a widget against its target,
// widgets (depth, colour, pivot, size, aspect ratio), textures, sprites, labels, panels, the root,
// and the grid that lays its children out. Positions are world x/y; rotation and scale are not
// taken into account when anchoring.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public enum AnchorUpdate { OnEnable, OnUpdate, OnStart }

    [System.Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public AnchorPoint(float relative) { this.relative = relative; }

        public void Set(Transform target, float relative, float absolute)
        {
            this.target = target;
            Set(relative, absolute);
        }

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = (int)Mathf.Round(absolute);
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint(0);
    public AnchorPoint rightAnchor = new AnchorPoint(1);
    public AnchorPoint bottomAnchor = new AnchorPoint(0);
    public AnchorPoint topAnchor = new AnchorPoint(1);
    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

    /// <summary>Bottom-left, top-left, top-right and bottom-right, in world space.</summary>
    public abstract Vector3[] worldCorners { get; }

    protected virtual void OnEnable() { if (updateAnchors == AnchorUpdate.OnEnable) ResetAndUpdateAnchors(); }
    protected virtual void Start() { if (updateAnchors == AnchorUpdate.OnStart) ResetAndUpdateAnchors(); }
    protected virtual void Update() { if (updateAnchors == AnchorUpdate.OnUpdate) ResetAndUpdateAnchors(); }

    public void ResetAndUpdateAnchors()
    {
        if (leftAnchor.target || rightAnchor.target || bottomAnchor.target || topAnchor.target) OnAnchor();
    }

    protected virtual void OnAnchor() { }

    /// <summary>The anchored edge: between the target's two edges on that axis by relative, plus absolute.</summary>
    protected static float Edge(AnchorPoint a, bool horizontal)
    {
        UIRect rect = a.target.GetComponent<UIRect>();
        Vector3 min = rect ? rect.worldCorners[0] : a.target.position;
        Vector3 max = rect ? rect.worldCorners[2] : a.target.position;
        return horizontal ? Mathf.LerpUnclamped(min.x, max.x, a.relative) + a.absolute
                          : Mathf.LerpUnclamped(min.y, max.y, a.relative) + a.absolute;
    }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

    public Pivot pivot = Pivot.Center;
    [SerializeField] private int mWidth = 100;
    [SerializeField] private int mHeight = 100;
    [SerializeField] private int mDepth;
    [SerializeField] private Color mColor = Color.white;
    [SerializeField] private float mAspectRatio = 1;
    [SerializeField] private AspectRatioSource mKeepAspectRatio;

    public int depth { get { return mDepth; } set { mDepth = value; } }
    public Color color { get { return mColor; } set { mColor = value; } }
    public float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public int width { get { return mWidth; } set { SetDimensions(value, mHeight); } }
    public int height { get { return mHeight; } set { SetDimensions(mWidth, value); } }
    public float aspectRatio { get { return mAspectRatio; } set { mAspectRatio = value; SetDimensions(mWidth, mHeight); } }
    public AspectRatioSource keepAspectRatio { get { return mKeepAspectRatio; } set { mKeepAspectRatio = value; SetDimensions(mWidth, mHeight); } }

    /// <summary>With a kept aspect ratio, the other side follows the one it is based on.</summary>
    public void SetDimensions(int w, int h)
    {
        mWidth = w;
        mHeight = h;
        if (mKeepAspectRatio == AspectRatioSource.BasedOnWidth) mHeight = (int)Mathf.Round(w / mAspectRatio);
        if (mKeepAspectRatio == AspectRatioSource.BasedOnHeight) mWidth = (int)Mathf.Round(h * mAspectRatio);
    }

    /// <summary>Where the pivot lies in the widget: (0, 0) bottom-left to (1, 1) top-right.</summary>
    public Vector2 pivotOffset { get { return new Vector2((int)pivot % 3 * .5f, 1f - (int)pivot / 3 * .5f); } }

    public override Vector3[] worldCorners
    {
        get
        {
            Vector3 p = transform.position;
            float x = p.x - pivotOffset.x * mWidth, y = p.y - pivotOffset.y * mHeight;
            return new[] { new Vector3(x, y, p.z), new Vector3(x, y + mHeight, p.z), new Vector3(x + mWidth, y + mHeight, p.z), new Vector3(x + mWidth, y, p.z) };
        }
    }

    /// <summary>All four sides on the target's sides, moved in by the given pixels.</summary>
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        leftAnchor.Set(go.transform, 0, left);
        bottomAnchor.Set(go.transform, 0, bottom);
        rightAnchor.Set(go.transform, 1, right);
        topAnchor.Set(go.transform, 1, top);
        ResetAndUpdateAnchors();
    }

    /// <summary>An axis with one anchored side keeps its size; with none it stays as it is.</summary>
    protected override void OnAnchor()
    {
        Vector3[] c = worldCorners;
        float l = c[0].x, b = c[0].y, r = c[2].x, t = c[2].y;
        if (leftAnchor.target) l = Edge(leftAnchor, true);
        if (rightAnchor.target) r = Edge(rightAnchor, true);
        else r = l + mWidth;
        if (!leftAnchor.target) l = r - mWidth;
        if (bottomAnchor.target) b = Edge(bottomAnchor, false);
        if (topAnchor.target) t = Edge(topAnchor, false);
        else t = b + mHeight;
        if (!bottomAnchor.target) b = t - mHeight;
        mWidth = (int)Mathf.Round(r - l);
        mHeight = (int)Mathf.Round(t - b);
        transform.position = new Vector3(Mathf.LerpUnclamped(l, r, pivotOffset.x), Mathf.LerpUnclamped(b, t, pivotOffset.y), transform.position.z);
    }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UILabel : UIWidget
{
    public string text;
}

/// <summary>Without clipping, a panel is as large as the screen in its root's units.</summary>
public class UIPanel : UIRect
{
    private float Ratio()
    {
        UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
        return root ? (float)root.activeHeight / Screen.height : 1f;
    }

    public float width { get { return Mathf.Ceil(Screen.width * Ratio()); } }
    public float height { get { return Mathf.Ceil(Screen.height * Ratio()); } }

    public override Vector3[] worldCorners
    {
        get
        {
            Vector3 p = transform.position;
            float w = width / 2, h = height / 2;
            return new[] { new Vector3(p.x - w, p.y - h, p.z), new Vector3(p.x - w, p.y + h, p.z), new Vector3(p.x + w, p.y + h, p.z), new Vector3(p.x + w, p.y - h, p.z) };
        }
    }
}

public class UIRoot : MonoBehaviour
{
    public int activeHeight = 720;
}

public class UIScrollView : MonoBehaviour { }

/// <summary>Lays the children out in one row or column, a cell apart, from the grid's origin.</summary>
public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    private void Start() { Reposition(); }

    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            float z = child.localPosition.z;
            child.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(i * cellWidth, 0, z) : new Vector3(0, -i * cellHeight, z);
            i++;
        }
    }
}
