/// <summary>
/// Pairs an int payload with an event code held as a string.
/// </summary>
public class PhotonEventInfo {
    public int data;
    public string eventCode;
};
