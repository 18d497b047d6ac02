/// <summary>
/// The controller of games on one device: it rolls and moves as MulitplayerController does, but there is no
/// other device to send dice or coin data to.
/// </summary>
public class SinglePlayerController : MulitplayerController, IController
{
    public new void SendDiceData(int data)
    {
    }

    public new void SendCoinData(int data)
    {
    }
}
