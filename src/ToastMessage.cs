/*
 * Shows a short Android toast. It reaches the current Unity activity through the Java bridge and
 * builds the toast inside a runnable that the activity runs on its UI thread.
 */
using UnityEngine;

public class ToastMessage : MonoBehaviour
{
    /// <summary>
    /// Shows the text as an Android toast, made on the UI thread.
    /// </summary>
    public void showToastOnUiThread(string toastString)
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        // Android needs the toast to be made on its UI thread, so the work is posted there instead
        // of running on Unity's thread.
        currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
            AndroidJavaObject javaString = new AndroidJavaObject("java.lang.String", toastString);
            AndroidJavaObject toast = toastClass.CallStatic<AndroidJavaObject>("makeText", currentActivity, javaString, toastClass.GetStatic<int>("LENGTH_SHORT"));
            toast.Call("show");
        }));
    }
}
