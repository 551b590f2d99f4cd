/*
 * Gives a pawn's reachable squares: one step forward if free, two steps from its starting rank if
 * both squares are free, and the diagonal squares ahead when they hold an enemy piece.
 */
using System.Collections.Generic;
using Chess.Board;

namespace Chess.Pieces
{
    class Pawn:Piece
    {
        public bool isInInitialPosition
        {
            // White starts on rank 1 and black on rank 6.
            get { return (color == PieceColor.White && tile.pos.y == 1 ||
                color == PieceColor.Black && tile.pos.y == 6); }
        }

        public override string ToString()
        {
            return "p" + tile.pos.ToString();
        }

        public override List<Tile> getAccesibleTiles(Position b)
        {
            var l = new List<Tile>();
            var sides = new Direction[] { Direction.East, Direction.West};
            var front = color==PieceColor.White ? Direction.North : Direction.South;
            var t = tile.neibhours[front];
            if (t.isFree()) 
            {
                l.Add(t);
                // For example, a white pawn on (3,1) gets (3,2), and also (3,3) when both squares
                // are free.
                if (isInInitialPosition && t.neibhours[front].isFree()) l.Add(t.neibhours[front]);
            }
            foreach (var d in sides)
            {
                // The diagonals are the east and west neighbours of the square ahead, for example
                // (2,2) and (4,2) for a white pawn on (3,1).
                var m = t.neibhours[d];
                if (m!= null  && !m.isFree() && m.piece.color!=color) l.Add(m);
            }
            return l;
        }
    }
}
