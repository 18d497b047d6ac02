/*
 * Holds a private coin color, name and id for one player.
 */
using Core;
public class PlayerConfigData
{
    enum CoinColor
    {
        RED,
        GREEN,
        YELLOW,
        BLUE
    }

	CoinColor color;
	string name;
	int ID ;
}
