/*
 * Gives a knight's reachable squares by going two tiles straight and then one to the side. It goes
 * two north or south then east or west, and two east or west then north or south, covering the
 * eight L-shaped targets. A target counts if it is on the board and either free or holding an
 * enemy piece.
 */
using System.Collections.Generic;
using Chess.Board;

namespace Chess.Pieces
{
    class Knight:Piece
    {
        public override string ToString()
        {
            return "N" + tile.pos.ToString();
        }

        public override List<Tile> getAccesibleTiles(Position b)
        {
            var l = new List<Tile>();
            var side1 = new Direction[] { Direction.East, Direction.West };
            var side2 = new Direction[] { Direction.North, Direction.South };
            // For example, from (0,0), going north twice reaches (0,2); its east neighbour (1,2)
            // is added and its west one is null. The second loop adds (2,1), so a corner knight
            // gets two squares at most.
            foreach (var d in side2)
            {
                var t = tile.neibhours[d];
                if (t != null)
                {
                    t = t.neibhours[d];
                    if (t != null)
                        foreach (var dd in side1)
                        {
                            var tt = t.neibhours[dd];
                            if (tt != null)
                                if ((tt.isFree() || tt.piece.color != color)) l.Add(tt);
                        }
                }
            }
            foreach (var d in side1)
            {
                var t = tile.neibhours[d];
                if (t != null)
                {
                    t = t.neibhours[d];
                    if (t != null)
                        foreach (var dd in side2)
                        {
                            var tt = t.neibhours[dd];
                            if (tt != null)
                                if ((tt.isFree() || tt.piece.color != color)) l.Add(tt);
                        }
                }
            }
            return l;
        }
    }
}
