using UnityEngine;

public class ToastManager : MonoBehaviour
{
    public static ToastManager instance;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Shows the text as a toast through this object's ToastMessage.
    /// </summary>
    public void ShowToast(string text)
    {
        GetComponent<ToastMessage>().showToastOnUiThread(text);
    }
}
