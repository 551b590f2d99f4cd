/*
 * Describes starting setups and filters legal moves. Rules holds the board size and two parallel
 * lists, where initialPieces[i] stands on initialPositions[i]. ChessRules fills these lists with
 * the standard 32-entry setup and keeps a move only if it does not leave the mover in check. The
 * three endgame subclasses replace the lists with two kings placed at random plus one or two white
 * pieces.
 */
using System.Collections.Generic;
using Chess.Board;
using Chess.Pieces;

namespace Chess.ChessGame
{
    abstract class Rules
    {
        public int boardSizeX;
        public int boardSizeY;
        public List<Piece> initialPieces;
        public List<Point2D> initialPositions;
        public abstract List<Move> getPossibleMoves(Position position);
        public abstract Rules Clone();
    }

    class ChessRules:Rules
    {
        public ChessRules()
        {
            boardSizeX = 8;
            boardSizeY = 8;
            initialPieces = new List<Piece>();
            initialPositions = new List<Point2D>();

            // Each pass adds a white pawn on rank 1 and a black pawn on rank 6 of file i, keeping
            // both lists the same length. For example, i=0 adds (0,1) and then (0,6).
            for (var i = 0; i <= 7; i++)
            {
                initialPieces.Add(Piece.createPiece(PieceType.pawn, PieceColor.White));
                initialPositions.Add(new Point2D(i, 1));
                initialPieces.Add(Piece.createPiece(PieceType.pawn, PieceColor.Black));
                initialPositions.Add(new Point2D(i, 6));
            }
            // Pass i=0 builds white's back rank on y=0 and i=1 builds black's on y=7: king on file
            // 4, queen on 3, rooks on 0 and 7, bishops on 2 and 5, knights on 1 and 6. Together
            // with the pawns this gives 32 entries.
            for (var i = 0; i < 2; i++)
            {
                initialPieces.Add(Piece.createPiece(PieceType.King, i == 0 ? PieceColor.White : PieceColor.Black));
                initialPositions.Add(new Point2D(4, i == 0 ? 0 : 7));
                initialPieces.Add(Piece.createPiece(PieceType.Queen, i == 0 ? PieceColor.White : PieceColor.Black));
                initialPositions.Add(new Point2D(3, i == 0 ? 0 : 7));
                initialPieces.Add(Piece.createPiece(PieceType.Rook, i == 0 ? PieceColor.White : PieceColor.Black));
                initialPositions.Add(new Point2D(0, i == 0 ? 0 : 7));
                initialPieces.Add(Piece.createPiece(PieceType.Rook, i == 0 ? PieceColor.White : PieceColor.Black));
                initialPositions.Add(new Point2D(7, i == 0 ? 0 : 7));
                initialPieces.Add(Piece.createPiece(PieceType.Bishop, i == 0 ? PieceColor.White : PieceColor.Black));
                initialPositions.Add(new Point2D(2, i == 0 ? 0 : 7));
                initialPieces.Add(Piece.createPiece(PieceType.Bishop, i == 0 ? PieceColor.White : PieceColor.Black));
                initialPositions.Add(new Point2D(5, i == 0 ? 0 : 7));
                initialPieces.Add(Piece.createPiece(PieceType.Knight, i == 0 ? PieceColor.White : PieceColor.Black));
                initialPositions.Add(new Point2D(1, i == 0 ? 0 : 7));
                initialPieces.Add(Piece.createPiece(PieceType.Knight, i == 0 ? PieceColor.White : PieceColor.Black));
                initialPositions.Add(new Point2D(6, i == 0 ? 0 : 7));
            }
        }

        /// <summary>
        /// Takes the pieces' reachable moves from the position, plays each one and keeps it only if
        /// the side that moved is not in check. Every move is undone before the next is tried, so
        /// playMove and takeBack must reverse each other exactly.
        /// </summary>
        public override List<Move> getPossibleMoves(Position position)
        {
            var l = new List<Move>();
            var moves = position.getAccesibleTiles();
            foreach (var t in moves)
            {
                // The target square's piece is saved before the move so takeBack can restore it;
                // null means the move captures nothing.
                var captured = t.to.piece;
                position.playMove(t);
                // After playMove the moving piece stands on t.to, so its colour is the side that
                // just moved.
                if (!position.isCheck(t.to.piece.color))
                {
                    // Captures are inserted at the front, so they come first in reverse order of
                    // discovery; other moves keep their order at the end.
                    if (captured != null) l.Insert(0, t);
                    else l.Add(t);

                }
                position.takeBack(t, captured);
            }
            return l;
        }

        /// <summary>
        /// Returns a fresh standard setup; nothing from this instance is carried over.
        /// </summary>
        public override Rules Clone()
        {
            return new ChessRules();
        }
    }

    class RookKingEndgame : ChessRules
    {
        public RookKingEndgame()
        {
            // r.Next(3) gives 0, 1 or 2, so the white king lands in (0..2, 0..2) and the black
            // king in (4..6, 4..6). For example, draws 1, 2, 0, 2 give (1,2) and (4,6). At least
            // two files separate the areas, so the kings never touch.
            var r = new System.Random();
            boardSizeX = 8;
            boardSizeY = 8;
            // The base ChessRules constructor has already built the standard lists, and these new
            // lists replace them.
            initialPieces = new List<Piece>();
            initialPositions = new List<Point2D>();

            initialPieces.Add(Piece.createPiece(PieceType.King, PieceColor.White));
            initialPositions.Add(new Point2D(r.Next(3), r.Next(3)));
            initialPieces.Add(Piece.createPiece(PieceType.King, PieceColor.Black));
            initialPositions.Add(new Point2D(4 + r.Next(3), 4 + r.Next(3)));
            initialPieces.Add(Piece.createPiece(PieceType.Rook, PieceColor.White));
            // The rook square (7,0) is outside both king areas.
            initialPositions.Add(new Point2D(7, 0));
        }

        /// <summary>
        /// The clone has new pieces on this instance's squares.
        /// </summary>
        public override Rules Clone()
        {
            // The new instance draws its own random squares in its constructor, and the copied
            // list then overwrites them.
            return new RookKingEndgame { initialPositions = new List<Point2D>(initialPositions) };
        }
    }

    class QueenKingEndgame : ChessRules
    {
        /// <summary>
        /// Kings are placed as in RookKingEndgame. From (7,0) the queen's rank, file and diagonal
        /// all miss the black king's area (4..6, 4..6), so black never starts in check.
        /// </summary>
        public QueenKingEndgame()
        {
            var r = new System.Random();
            boardSizeX = 8;
            boardSizeY = 8;
            initialPieces = new List<Piece>();
            initialPositions = new List<Point2D>();

            initialPieces.Add(Piece.createPiece(PieceType.King, PieceColor.White));
            initialPositions.Add(new Point2D(r.Next(3), r.Next(3)));
            initialPieces.Add(Piece.createPiece(PieceType.King, PieceColor.Black));
            initialPositions.Add(new Point2D(4 + r.Next(3), 4 + r.Next(3)));
            initialPieces.Add(Piece.createPiece(PieceType.Queen, PieceColor.White));
            initialPositions.Add(new Point2D(7, 0));
        }

        public override Rules Clone()
        {
            // Keeps this instance's squares in the same way as RookKingEndgame.Clone.
            return new QueenKingEndgame { initialPositions = new List<Point2D>(initialPositions) };
        }
    }

    class BishopsKingEndgame : ChessRules
    {
        public BishopsKingEndgame()
        {
            var r = new System.Random();
            boardSizeX = 8;
            boardSizeY = 8;
            initialPieces = new List<Piece>();
            initialPositions = new List<Point2D>();

            // Kings use the same random corner areas as the other endgames.
            initialPieces.Add(Piece.createPiece(PieceType.King, PieceColor.White));
            initialPositions.Add(new Point2D(r.Next(3), r.Next(3)));

            initialPieces.Add(Piece.createPiece(PieceType.King, PieceColor.Black));
            initialPositions.Add(new Point2D(4 + r.Next(3), 4 + r.Next(3)));

            initialPieces.Add(Piece.createPiece(PieceType.Bishop, PieceColor.White));
            // (7,0) and (6,0) differ in parity, so the two bishops are on opposite-coloured
            // squares, both outside the king areas and giving no check.
            initialPositions.Add(new Point2D(7, 0));

            initialPieces.Add(Piece.createPiece(PieceType.Bishop, PieceColor.White));
            initialPositions.Add(new Point2D(6, 0));
        }

        public override Rules Clone()
        {
            // Copies this instance's squares over the ones drawn by the new instance's
            // constructor.
            return new BishopsKingEndgame { initialPositions = new List<Point2D>(initialPositions) };
        }
    }
}
