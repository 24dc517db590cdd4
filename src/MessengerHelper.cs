/*
 * Keeps this object on the UI layer across scene loads; disabling it runs Messenger.Cleanup.
 */
using UnityEngine;

public sealed class MessengerHelper : MonoBehaviour
{
    void Awake()
    {
        gameObject.layer = LayerMask.NameToLayer("UI");
        DontDestroyOnLoad(gameObject);
    }
    
    public void OnDisable()
    {
        Messenger.Cleanup();
    }
}
