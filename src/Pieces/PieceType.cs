namespace Chess.Pieces
{
	/// <summary>
	/// Enumeracja zawiera ró¿ne typy figur.
	/// </summary>
	enum PieceType{pawn, Knight, Bishop, Rook, Queen, King}

}
