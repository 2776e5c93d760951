using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A pooled health bar that hangs above its tank.
/// </summary>
public class SliderForUnit : MonoBehaviour
{
    public Transform Target;
    public Vector3 Offset = new Vector3(0f, 5f, 0f);

    private Slider slider;

    public bool ActiveGO
    {
        set { gameObject.SetActive(value); }
    }

    /// <summary>
    /// Health fraction, 0 to 1.
    /// </summary>
    public float Value
    {
        set { slider.value = value; }
    }

    void Awake()
    {
        slider = GetComponent<Slider>();
    }

    void LateUpdate()
    {
        transform.position = Target.position + Offset;
    }
}
