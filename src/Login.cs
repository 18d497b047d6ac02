/*
 * Logs in as a guest: the device's unique identifier becomes both Globals.photonLoginId and the
 * Photon user id for the connection.
 */
using UnityEngine;
using Photon;

public class Login : PunBehaviour
{
    private void Start()
    {
    }

    public void OnLoginAsGuest()
    {
        var nickName = GetAndroidDeviceId();
        Globals.photonLoginId = nickName;
        NetworkManager.instance.ConnectToPhoton(nickName);
    }

    private string GetAndroidDeviceId()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    public void OnLoginWithFacebook()
    {
    }
}
