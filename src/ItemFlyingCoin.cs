using UnityEngine;

/// <summary>
/// A coin of the HUD that flies from a panel to the gold label and goes back to the pool on
/// landing.
/// </summary>
public class ItemFlyingCoin : MonoBehaviour
{
    public void StartFly(Vector3 src, Vector3 dest, float time) {
        transform.localPosition = src;
        TweenPosition tween = TweenPosition.Begin(gameObject, time, dest);
        tween.from = src;
        tween.onFinished = onLanded;
    }

    void onLanded() {
        GameObjectPool.Instance.DestroyGO(gameObject);
    }
}
