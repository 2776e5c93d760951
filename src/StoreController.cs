using UnityEngine;

public class StoreController : MonoBehaviour
{
    /// <summary>
    /// These are field-like events, so only this class can raise them; outside code can only
    /// subscribe or unsubscribe.
    /// </summary>
    public event System.Action<int> Skin;
    public event System.Action<int> Money;
    public event System.Action<int> Health;
    public event System.Action<int> Speed;
    public event System.Action<int> Attack;  

    private void ChangeSkin(int tt)
    { 

    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
