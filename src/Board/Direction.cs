using Chess.Pieces;

namespace Chess.Board
{
	/// <summary>
	/// Wyliczenie reprezentuj¹ce kierunki rozgrywki szachowej.
	/// </summary>
	enum Direction{North, South, West, East, NorthWest, NorthEast, SouthWest, SouthEast}
}
