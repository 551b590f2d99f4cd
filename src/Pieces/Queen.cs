/*
 * Gives a queen's reachable squares. For every value of Direction it slides over free tiles to the
 * edge or the first piece, and it adds that piece's tile when the piece is an enemy.
 */
using System;
using System.Collections.Generic;
using Chess.Board;

namespace Chess.Pieces
{
    class Queen:Piece
    {
        public override string ToString()
        {
            return "Q" + tile.pos.ToString();
        }

        public override List<Tile> getAccesibleTiles(Position b)
        {
            var l = new List<Tile>();
            foreach (var d in (Direction[])Enum.GetValues(typeof(Direction)))
            {
                var t = tile.neibhours[d];
                while (t != null && t.isFree())
                {
                    l.Add(t);
                    t = t.neibhours[d];
                }
                if (t!= null && t.piece.color != color)
                    l.Add(t);
            }
            return l;
        }
    }
}
