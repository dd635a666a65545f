using UniRx;
using UnityEngine;

// Owner of scrolling objects: they move left at Speed times both speed ratios.
public class ScrollerBase : CustomMonoBehaviour
{
    [Space]
    public float speedRatio = 1f;

    public ReactiveProperty<float> Speed { get; private set; }

    protected virtual void Awake()
    {
        Speed = new ReactiveProperty<float>(0f);
    }
}
