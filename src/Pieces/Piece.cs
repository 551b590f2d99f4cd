/*
 * Base for all pieces, holding colour, type, the current tile and an engine score array.
 * createPiece builds the matching subclass and fills type, colour and a ten-entry enginePrice
 * array. Each subclass computes its reachable tiles by walking the neighbour links of its current
 * tile.
 */
using System.Collections.Generic;
using Chess.Board;

namespace Chess.Pieces
{
    abstract class Piece
    {
        public int[] enginePrice;
        public Tile tile;
        public PieceColor color;
        public PieceType type;
        
        public override int GetHashCode()
        {
            // The hash depends only on type and colour, for example type 2 and colour 1 give 21,
            // so pieces of one kind and colour share a hash. Equals is not overridden, so equality
            // still compares instances.
            return ((int)type)*10+(int)color;
        }

        public abstract List<Tile> getAccesibleTiles(Position b);

        public bool hasSamePosition(Piece p)
        {
            // Both pieces must be placed on tiles; the check compares coordinates, not tile
            // objects.
            return tile.pos.x == p.tile.pos.x && tile.pos.y == p.tile.pos.y;
        }
        
        public static Piece createPiece(PieceType type, PieceColor color)
        {
            Piece p = null;
            switch (type)
            {
                case PieceType.Bishop:
                    p = new Bishop();
                    p.color = color;
                    break;
                case PieceType.King:
                    p = new King();
                    p.color = color;
                    break;
                case PieceType.Knight:
                    p = new Knight();
                    p.color = color;
                    break;
                case PieceType.pawn:
                    p = new Pawn();
                    p.color = color;
                    break;
                case PieceType.Queen:
                    p = new Queen();
                    p.color = color;
                    break;
                case PieceType.Rook:
                    p = new Rook();
                    p.color = color;
                    break;
            }
            // A type outside the cases leaves p null, so this line throws NullReferenceException.
            p.type = type;
            // The ten scores start at zero.
            p.enginePrice = new int[10];
            return p;
        }
    }
}
