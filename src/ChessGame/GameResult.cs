namespace Chess.ChessGame
{
	/// <summary>
	/// Enumeracja zawiera informacje o wyniku gry.
	/// </summary>
	enum GameResult{WhiteWins, BlackWins, Draw, None}

}
