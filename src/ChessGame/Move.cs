/*
 * Records one move as a from and to tile with the moving piece's type, a capture flag and a
 * promotion type, where King means no promotion. The piece type and capture flag are read from the
 * tiles when the Move is built, so it must be constructed before the move is played.
 * Position.playMove and takeBack then read it.
 */
using System;
using Chess.Board;

namespace Chess.ChessGame
{
    using Pieces;

    /// <summary>
    /// Reprezentuje jeden tah v partii, info: policko odkud a kam, figurka ktera byla stavena na prvni policko, jestli byla na druhem policku sebrana figurka a jestli figurku na druhe policko je treba promenit
    /// </summary>
    class Move
    {
        public Tile from, to;
        public PieceType promotion;
        public PieceType piece;
        public bool hasCaptured;

        public bool[] castlingPossibilityBefore;
        public bool[] castlingPossibilityAfter;

        public Move(Tile from, Tile to)
        {
            // King is the no-promotion marker; takeBack and ToString test for it.
            promotion = PieceType.King;
            this.from = from;
            this.to = to;
            piece = from.piece.type;
            if (to.piece != null) hasCaptured = true;
        }

        public Move(Tile from, Tile to, PieceType promotion)
        {
            this.from = from;
            this.to = to;
            this.promotion = promotion;
            piece = from.piece.type;
            if (to.piece != null) hasCaptured = true;
        }

        /// <summary>
        /// Reads the piece on from when called, so the hash of the same Move changes as the board
        /// changes.
        /// </summary>
        public override int GetHashCode()
        {
            return from.piece.GetHashCode() * 64 + to.pos.GetHashCode();
        }

        private String getSymbol(PieceType type)
        {
            switch (type)
            {
                case PieceType.Bishop: return "B";
                case PieceType.King: return "K";
                case PieceType.Knight: return "N";
                case PieceType.pawn: return "p";
                case PieceType.Queen: return "Q";
                case PieceType.Rook: return "R";
                default: return "X";
            }
        }

        public override String ToString()
        {
            // Example: a knight capture prints N, the from position, x and the to position. A pawn
            // promoting to a queen also appends Q.
            return getSymbol(piece) + from.pos.ToString() + (hasCaptured ? "x" : "-") + to.pos.ToString() + (promotion != PieceType.King ? getSymbol(promotion) : "");
        }

        public override bool Equals(object obj)
        {
            if (obj is Move)
            {
                Move other = (Move)obj;
                // Tiles compare by position; the moving piece type and the capture flag do not
                // take part.
                return from.Equals(other.from) && to.Equals(other.to) && promotion == other.promotion;
            }
            return false;
        }
    }
}
