/*
 * Reports each enabled menu to MenuManager as the active one.
 */
using UnityEngine;

public abstract class MenuBase : CustomMonoBehaviour
{
    public Menu Menu { get; protected set; }

    protected virtual void OnEnable()
    {
        MenuManager.Instance.OnMenuActivated(Menu);
    }
}
