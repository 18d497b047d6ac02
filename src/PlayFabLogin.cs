using UnityEngine;

/// <summary>
/// The client's side of PlayFab. The service itself (sign-in, the coin balance, shared group data) is not
/// here: the guest is this device, the balance is the one that PlayerPrefsManager keeps, and the shared group
/// is the current room.
/// </summary>
public class PlayFabLogin : MonoBehaviour
{
    void Start()
    {
        LoginAsGuest();
    }

    void LoginAsGuest()
    {
        Globals.playFabLoginId = SystemInfo.deviceUniqueIdentifier;
        Config.PlayerPlayFabId = Globals.playFabLoginId;
        // The first sign-in on this device opens the profile editor once.
        if (PlayerPrefsManager.GetNewUser() == 0)
        {
            Config.isNewUser = true;
            PlayerPrefsManager.SetNewUser(1);
        }
    }

    public bool IsInternetAvailable()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public void ReLoginOnInternetDisconnection()
    {
        LoginAsGuest();
        if (PhotonNetwork.connectionState == ConnectionState.Disconnected)
        {
            NetworkManager.instance.ConnectToPhoton();
        }
    }

    public void AddVirtualCurrency(int amount)
    {
        PlayerPrefsManager.SetTotalGoldCoins(amount);
        EventHandler.TriggerEvent(EEventID.EVENT_ON_UPDATE_COINS_COUNT);
    }

    public void SubstractVirtualCurrency(int amount)
    {
        AddVirtualCurrency(-amount);
    }

    public void AddSharedGroupDataMemeber()
    {
        Globals.PlayfabSharedGroupId = PhotonNetwork.room.Name;
    }

    public void RemoveSharedGroupDataMember()
    {
        Globals.PlayfabSharedGroupId = string.Empty;
    }
}
