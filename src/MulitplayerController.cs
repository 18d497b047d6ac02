/*
 * Carries out IController by raising EventHandler events with dice and coin values. The two send
 * methods raise the events that NetworkManager turns into Photon network events.
 */
using Core;
using Debug = UnityEngine.Debug;

public class MulitplayerController : IController
{
    public void CheckForDiceVal(int num)
    {
        EventHandler.TriggerEvent(EEventID.EVENT_ON_CHECK_FOR_DICE_VALUE ,num);
    }
   
    public void UpdateDiceValue(int randNum)
    {
         EventHandler.TriggerEvent(EEventID.EVENT_ON_DICE_ROLL ,randNum);
    }

	public void SendDiceData(int data)
	{
		EventHandler.TriggerEvent(EEventID.EVENT_ON_SEND_MULITPLAYER_DICE_DATA ,data);
	}

	public void SendCoinData(int data)
	{
		EventHandler.TriggerEvent(EEventID.EVENT_ON_SEND_MULITPLAYER_COIN_DATA ,data);
	}
}
