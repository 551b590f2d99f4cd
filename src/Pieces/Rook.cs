/*
 * Gives a rook's reachable squares. Along the four straight directions it collects free tiles
 * until the edge or a piece, and it adds that piece's tile when the piece belongs to the other
 * colour.
 */
using System.Collections.Generic;
using Chess.Board;

namespace Chess.Pieces
{
    class Rook:Piece
    {
        
        public override string ToString()
        {
            return "R" + tile.pos.ToString();
        }

        public override List<Tile> getAccesibleTiles(Position b)
        {
            var l = new List<Tile>();
            foreach (var d in new Direction[] { Direction.East, Direction.North, Direction.South, Direction.West })
            {
                var t = tile.neibhours[d];
                while (t != null && t.isFree())
                {
                    l.Add(t);
                    t = t.neibhours[d];
                }
                if (t != null && t.piece.color != color)
                    l.Add(t);
            }
            return l;
        }

    }
}
