/*
 * Gives a bishop's reachable squares. Along each of the four diagonals it collects free tiles
 * until the edge or a piece, and it adds that piece's tile when the piece is the other colour.
 */
using System.Collections.Generic;
using Chess.Board;

namespace Chess.Pieces
{
    class Bishop:Piece
    {
       
        public override string ToString()
        {
            return "B" + tile.pos.ToString();
        }
       
        public override List<Tile> getAccesibleTiles(Position b)
        {
            var l = new List<Tile>();
            foreach (var d in new Direction[] {Direction.NorthEast, Direction.NorthWest, Direction.SouthEast,
                                              Direction.SouthWest})
            {
                var t = tile.neibhours[d];
                while (t != null && t.isFree())
                {
                    l.Add(t);
                    t = t.neibhours[d];
                }
                if (t != null && t.piece.color!=color)
                    l.Add(t);
            }
            return l;

        }

    }
}
