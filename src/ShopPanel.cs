using UnityEngine;

/// <summary>
/// A shop tab's panel. ShopController initializes it once and calls OnOpen and OnClose as its tab
/// is selected and left.
/// </summary>
public class ShopPanel : MonoBehaviour {
    [System.NonSerialized]
    protected bool initialized = false;

    public virtual void Initialize() {
        initialized = true;
    }

    public virtual void OnOpen() {
    }

    public virtual void OnClose() {
    }

    public virtual void Select(int index) {
    }
}
