using UnityEngine;

/// <summary>
/// A pooled effect: LifeTime seconds after it is shown it asks to go back.
/// </summary>
public class ReturnInPullObject : MonoBehaviour
{
    public event System.Action<GameObject> BackToPull;

    public float LifeTime = 2f;

    void OnEnable()
    {
        CancelInvoke();
        Invoke("Back", LifeTime);
    }

    void Back()
    {
        if (BackToPull != null)
        {
            BackToPull(gameObject);
        }
    }
}
