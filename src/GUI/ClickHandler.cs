/*
 * Turns two clicks on the board picture into a Move. The first click selects and outlines a tile.
 * The second builds selectedMove from the first tile to the second, clears both outlines and
 * signals the handle from setHandle for a waiting player thread. The move is not validated here,
 * and an empty first tile or an off-board second click just cancels the selection.
 */
using System.Threading;
using Chess.Board;
using Chess.ChessGame;
using Chess.Pieces;

namespace Chess.GUI
{
    class ClickHandler
    {
        private Drawer d;
        
        EventWaitHandle waitForPlayer;
        Tile first;
        Tile second;
        Position pos;
        public Move selectedMove;

        public ClickHandler(Position pos, Drawer d)
        {
            this.pos = pos;
            this.d = d;
        }

        public void setHandle(EventWaitHandle handle)
        {
            waitForPlayer = handle;
        }

        public void click(int x, int y)
        {
            if (first == null)
            {
                first = determineTile(x, y);
                // A click off the board gives no tile and changes nothing.
                if (first != null) lightTile(first);
                return;
            }
            second = determineTile(x, y);
            // A null first already returned above, so this needs a piece on the first tile and a
            // tile under the second click.
            if (first != null && first.piece != null && second != null)
            {
                // A pawn reaching rank 0 or 7 always becomes a queen, whatever its colour.
                if (first.piece.type == PieceType.pawn && (second.pos.y == 0 || second.pos.y == 7))
                {
                    selectedMove = new Move(first, second, PieceType.Queen); //Only choice in GUI
                }
                else
                {
                    selectedMove = new Move(first, second);
                }
                d.removeSelection(first);
                d.removeSelection(second);
                // Both fields are cleared before signalling, so the next click starts a new
                // selection.
                first = null;
                second = null;
                waitForPlayer.Set();
                return;
            }
            d.removeSelection(first);
            first = null;
        }

        private void lightTile(Tile first)
        {
            d.setSelected(first);    
        }

        private Tile determineTile(int x, int y)
        {
            // Tiles are 56 pixels wide, and y is flipped so rank 0 is at the bottom. For example,
            // pixel (100, 30) gives tile (1, 7).
            return pos.get(x/56, 7-y/56);
        }
    }
}
