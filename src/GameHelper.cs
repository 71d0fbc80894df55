using UnityEngine;

/// <summary>
/// Base for pooled on-map markers. A marker hides itself when a notified event equals its
/// closeEvent.
/// </summary>
public abstract class GameHelper : CachedMonoBehaviour
{
    public abstract GameHelperTypes Type { get; }

    protected GameEvent closeEvent;

    public virtual void Reset()
    {
        // Clearing closeEvent keeps a reused pooled instance from closing on an old action's
        // event.
        closeEvent = null;
    }

    public virtual void Init(ShowGameHelperAction aShowGameHelperAction)
    {
        if (aShowGameHelperAction != null)
        {
            transform.position = (Vector3)aShowGameHelperAction.gameHelperPosition;
            closeEvent = aShowGameHelperAction.closeEvent;
        }
    }

    public virtual void Hide()
    {
        // Hiding returns the marker to the pool instead of destroying it; the cleared closeEvent
        // keeps the pooled marker from hiding again on a repeat of the event.
        closeEvent = null;
        PoolManager.Despawn(this);
    }

    void OnNotify(GameEvent aGameEvent)
    {
        // A null closeEvent never matches, so such a marker stays until hidden directly.
        if (aGameEvent != null && aGameEvent.Equals(closeEvent))
        {
            Hide();
        }
    }

    void Awake()
    {
        Reset();
        // Subscribes once, in Awake, and unsubscribes in OnDestroy, so a pooled instance keeps its
        // subscription across reuse.
        GameEventManager.onNotify += OnNotify;
    }

    void OnDestroy()
    {
        GameEventManager.onNotify -= OnNotify;
    }
}
