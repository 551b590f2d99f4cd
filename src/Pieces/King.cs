/*
 * Gives a king's reachable squares: each neighbour tile that is free or holds an enemy piece, plus
 * castling targets. Castling adds the square two files from the king when the king is on its home
 * square, the squares between are free and the king's own rook is in that corner. Whether the king
 * ends in check is left to ChessRules.getPossibleMoves.
 */
using System;
using System.Collections.Generic;
using Chess.Board;

namespace Chess.Pieces
{
    class King : Piece
    {
        public override string ToString()
        {
            return "K" + tile.pos.ToString();
        }

        public override List<Tile> getAccesibleTiles(Position b)
        {
            var l = new List<Tile>();
            // neibhours holds null beyond the edge, so a corner king gets at most three tiles.
            foreach (var t in tile.neibhours.Values)
            {
                if (t != null)
                    if (t.isFree() || t.piece.color != color) l.Add(t);
            }
            // White kingside: king on (4,0), (5,0) and (6,0) free and a white rook on (7,0) add
            // (6,0). The chains need no null checks, since three steps east from file 4 end on
            // file 7.
            if (color == PieceColor.White && tile.pos.Equals(new Point2D(4, 0)) &&
                tile.neibhours[Direction.East].isFree() && tile.neibhours[Direction.East].neibhours[Direction.East].isFree()
                && tile.neibhours[Direction.East].neibhours[Direction.East].neibhours[Direction.East].piece != null && 
                tile.neibhours[Direction.East].neibhours[Direction.East].neibhours[Direction.East].piece.type == PieceType.Rook
                && tile.neibhours[Direction.East].neibhours[Direction.East].neibhours[Direction.East].piece.color == color)
                l.Add(tile.neibhours[Direction.East].neibhours[Direction.East]);
            // Queenside: files 3, 2 and 1 empty and the king's own rook on (0,0) add (2,0).
            if (color == PieceColor.White && tile.pos.Equals(new Point2D(4, 0)) &&
               tile.neibhours[Direction.West].isFree() && tile.neibhours[Direction.West].neibhours[Direction.West].isFree()
               && tile.neibhours[Direction.West].neibhours[Direction.West].neibhours[Direction.West].isFree()
               && b.get(new Point2D(0,0)).piece != null && b.get(new Point2D(0,0)).piece.type == PieceType.Rook
               && b.get(new Point2D(0,0)).piece.color == color)
                l.Add(tile.neibhours[Direction.West].neibhours[Direction.West]);
            // Black kingside, the same test as white's on rank 7.
            if (color == PieceColor.Black && tile.pos.Equals(new Point2D(4, 7)) &&
                tile.neibhours[Direction.East].isFree() && tile.neibhours[Direction.East].neibhours[Direction.East].isFree()
                && tile.neibhours[Direction.East].neibhours[Direction.East].neibhours[Direction.East].piece != null && 
                tile.neibhours[Direction.East].neibhours[Direction.East].neibhours[Direction.East].piece.type == PieceType.Rook
                && tile.neibhours[Direction.East].neibhours[Direction.East].neibhours[Direction.East].piece.color == color)
                l.Add(tile.neibhours[Direction.East].neibhours[Direction.East]);
            // Black queenside: (3,7), (2,7) and (1,7) free and a black rook on (0,7) add (2,7).
            if (color == PieceColor.Black && tile.pos.Equals(new Point2D(4, 7)) &&
                tile.neibhours[Direction.West].isFree() && tile.neibhours[Direction.West].neibhours[Direction.West].isFree()
                && tile.neibhours[Direction.West].neibhours[Direction.West].neibhours[Direction.West].isFree()
                && b.get(new Point2D(0, 7)).piece != null && b.get(new Point2D(0, 7)).piece.type == PieceType.Rook
                && b.get(new Point2D(0, 7)).piece.color == color)
                l.Add(tile.neibhours[Direction.West].neibhours[Direction.West]);
            return l;
        }
    }
}
