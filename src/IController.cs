/// <summary>
/// Takes the dice and coin data of a game: UiManager picks the controller for the game mode.
/// </summary>
public interface IController
{
    void CheckForDiceVal(int num);
    void UpdateDiceValue(int randNum);
    void SendDiceData(int data);
    void SendCoinData(int data);
}
