// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenRotation): played, they move from `from` to `to` over `duration`.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public Vector3 from, to;
    public float duration = 1f;
    float factor, direction = 1f;
    bool playing;

    public void PlayForward() { direction = 1f; playing = true; enabled = true; }
    public void PlayReverse() { direction = -1f; playing = true; enabled = true; }
    public void ResetToBeginning() { factor = direction < 0 ? 1f : 0f; Sample(); }

    public void Update()
    {
        if (!playing) return;
        // This tween always plays once and stops at an end; NGUI's can also loop or ping-pong by
        // its style.
        factor = duration > 0 ? System.Math.Clamp(factor + direction * Time.deltaTime / duration, 0f, 1f) : (direction > 0 ? 1f : 0f);
        Sample();
        if (factor == 0f || factor == 1f) playing = false;
    }

    void Sample()
    {
        Apply(new Vector3(from.x + (to.x - from.x) * factor, from.y + (to.y - from.y) * factor, from.z + (to.z - from.z) * factor));
    }

    protected abstract void Apply(Vector3 value);
}

public class TweenPosition : UITweener
{
    protected override void Apply(Vector3 value) { transform.localPosition = value; }
}

public class TweenRotation : UITweener
{
    protected override void Apply(Vector3 value) { transform.localEulerAngles = value; }
}
