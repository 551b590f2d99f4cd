namespace Chess.Pieces
{
	/// <summary>
	/// Enumeracja zawiera kolory figur.
	/// </summary>
	enum PieceColor{Black, White}

}
