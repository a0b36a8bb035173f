// Stand-in for the tween components (TweenAlpha, TweenSequence, TweenTransforms): plain .NET replacement.
// Each tween runs on the engine's Update (scaled time) while its object is active.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the tweens: Begin runs it from its start over its duration; isDone is true once a run
/// has ended, false again on Begin (and when its object is deactivated).
/// </summary>
public abstract class Tweener : MonoBehaviour
{
    public float duration = 0.5f;

    private float m_Time = -1;

    public bool isDone { get; private set; }

    /// <summary>
    /// True for a tween that runs back and forth until it is stopped.
    /// </summary>
    protected virtual bool Loops
    {
        get { return false; }
    }

    public void Begin()
    {
        m_Time = 0;
        isDone = false;
        Apply(0);
    }

    public void Stop()
    {
        m_Time = -1;
        isDone = true;
    }

    /// <summary>
    /// Sets the tweened value at the point t (0 = start, 1 = end).
    /// </summary>
    protected abstract void Apply(float t);

    void Update()
    {
        if (m_Time < 0)
            return;

        m_Time += Time.deltaTime;
        float t = duration > 0 ? m_Time / duration : 1;

        if (Loops)
        {
            t %= 2;
            Apply(t <= 1 ? t : 2 - t);
            return;
        }

        Apply(Mathf.Min(t, 1));
        if (t >= 1)
            Stop();
    }

    void OnDisable()
    {
        isDone = false;
    }
}

/// <summary>
/// Fades the alpha of its object's CanvasGroup, or else of its Graphic, from `from` to `to`.
/// </summary>
public class TweenAlpha : Tweener
{
    public string MyTweenName;
    public float from;
    public float to = 1;

    protected override void Apply(float t)
    {
        float alpha = from + (to - from) * t;

        var group = GetComponent<CanvasGroup>();
        if (group != null)
        {
            group.alpha = alpha;
            return;
        }

        var graphic = GetComponent<Graphic>();
        if (graphic == null)
            return;

        var color = graphic.color;
        color.a = alpha;
        graphic.color = color;
    }
}

/// <summary>
/// Tweens its transform's local scale from `from` to `to`; when it loops it runs back and forth
/// until stopped.
/// </summary>
public class TweenTransforms : Tweener
{
    public bool loop = true;
    public Vector3 from = new Vector3(1, 1, 1);
    public Vector3 to = new Vector3(1.2f, 1.2f, 1.2f);

    protected override bool Loops
    {
        get { return loop; }
    }

    protected override void Apply(float t)
    {
        transform.localScale = from + (to - from) * t;
    }
}

/// <summary>
/// Runs its tweens one after another; BeginSequence starts again from the first.
/// </summary>
public class TweenSequence : MonoBehaviour
{
    public string sequenceName;
    public Tweener[] tweens = new Tweener[0];

    private int m_Index = -1;

    public void BeginSequence()
    {
        foreach (var tween in tweens)
            tween.Stop();

        m_Index = 0;
        BeginCurrent();
    }

    void Update()
    {
        if (m_Index < 0 || !tweens[m_Index].isDone)
            return;

        m_Index++;
        BeginCurrent();
    }

    private void BeginCurrent()
    {
        if (m_Index < tweens.Length)
            tweens[m_Index].Begin();
        else
            m_Index = -1;
    }
}
