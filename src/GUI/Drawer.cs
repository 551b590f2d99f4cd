/*
 * Renders the board, selection outlines and per-square values. draw(Position) paints every tile
 * from an image file, setSelected and removeSelection outline the tiles in selected, and
 * drawTileValues shades each square by a value. Every public drawing method ends by queuing a
 * repaint, and screen rows are flipped so y=0 appears at the bottom.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Chess.Board;
using Color = System.Drawing.Color;

namespace Chess.GUI
{
    /// <summary>
    /// Paints into a bitmap owned by the PictureBox through one Graphics made from it, then asks
    /// the box to repaint. Calls from other threads are passed to the box's UI thread.
    /// </summary>
    internal class Drawer
    {
        /// <summary>
        /// Bound to screen.Refresh in the constructor and queued by refresh.
        /// </summary>
        private noParamDelegate refreshMethod;
        private readonly string images;
        private readonly int tileSize;
        private readonly PictureBox screen;
        private readonly Graphics g;
        private readonly List<Tile> selected = new List<Tile>();

        private void drawGrid()
        {
            // Nine lines each way bound the eight tiles, and the +1 stretches each line one pixel
            // past the last tile edge.
            for (var i = 0; i < 9; i++)
            {
                g.DrawLine(Pens.Black, 0, i * tileSize, 8 * tileSize + 1, i * tileSize);
                g.DrawLine(Pens.Black, i * tileSize, 0, i * tileSize, 8 * tileSize + 1);
            }
        }

        public void resetSelection()
        {
            // Off the UI thread, Invoke re-runs the call on that thread and waits for it to
            // finish.
            if (screen.InvokeRequired) { screen.Invoke(new MethodInvoker(resetSelection)); return; }
            selected.Clear();
        }

        private void refresh()
        {
            // BeginInvoke queues the repaint without waiting, so callers on the game thread are
            // not blocked.
            screen.BeginInvoke(refreshMethod);
        }

        public void draw(Position pos)
        {
            // The game thread's drawing runs on the control's UI thread, where clicks and painting
            // use the same bitmap.
            if (screen.InvokeRequired) { screen.Invoke(new System.Action<Position>(draw), pos); return; }
            // j is the file and i the rank passed to pos.get, covering all 64 squares.
            for (var j = 0; j < 8; j++)
                for (var i = 0; i < 8; i++)
                {
                    var t = pos.get(j, i);
                    draw(t);
                }
            refresh();
        }

        public void drawTileValues(Dictionary<Point2D, int[]> values)
        {
            drawGrid();
            for (var j = 0; j < 8; j++)
                for (var i = 0; i < 8; i++)
                {
                    // Blue is value[1] scaled over 20, e.g. 10 gives 127. FromArgb throws above
                    // 255, so value[1] must stay in 0..20. Rank 0 is drawn at the bottom, as in
                    // draw.
                    var c = Color.FromArgb(0, 0, values[new Point2D(i, j)][1] * 255 / 20);
                    g.FillRectangle(new SolidBrush(c), i * tileSize, (7 - j) * tileSize,
                                    tileSize, tileSize);
                    g.DrawString(values[new Point2D(i, j)][1].ToString(), new Font("Arial", 15),
                                 Brushes.Red, new PointF(i * tileSize + 2, (7 - j) * tileSize + 2));
                }
            refresh();
        }

        private void draw(Tile t)
        {
            // The file name combines square colour, piece colour and the PieceType name as
            // declared. For example, a white knight on a dark square gives bwhiteKnight.bmp, a
            // white pawn on a light square gives whitepawn.bmp and an empty light square gives
            // tile.bmp.
            var s = t.getColor() == Pieces.PieceColor.Black ? "b" : "";
            if (t.piece == null)
                s += "tile";
            else
            {
                s += t.piece.color == Pieces.PieceColor.White ? "white" : "black";
                s += t.piece.type.ToString();
            }
            s += ".bmp";
            // Each image is loaded from disk per tile and disposed straight after drawing, so no
            // file stays open.
            var im = new Bitmap(System.IO.Path.Combine(images, s));
            g.DrawImage(im, t.pos.x * tileSize, (7 - t.pos.y) * tileSize);
            im.Dispose();
        }

        public void setSelected(Tile t)
        {
            if (screen.InvokeRequired) { screen.Invoke(new System.Action<Tile>(setSelected), t); return; }
            // List.Add accepts duplicates, so a tile selected twice is listed twice; every outline
            // is then drawn again.
            selected.Add(t);
            foreach (var tl in selected)
            {
                g.DrawRectangle(Pens.Red, tl.pos.x * tileSize, 
                    (7 - tl.pos.y) * tileSize, tileSize, tileSize);
            }
            refresh();
        }

        public void removeSelection(Tile t)
        {
            // List.Remove drops one occurrence and does nothing if t is absent; the outlines still
            // listed are then drawn again.
            selected.Remove(t);
            foreach (var tl in selected)
            {
                g.DrawRectangle(Pens.Red, tl.pos.x * tileSize,
                    (7 - tl.pos.y) * tileSize, tileSize, tileSize);
            }

            refresh();
        }

        public Drawer(PictureBox screen, int tileSize, string imagesFolder)
        {
            refreshMethod +=screen.Refresh; 
            this.tileSize = tileSize;
            this.screen = screen;
            images = imagesFolder;
            // The bitmap matches the box size, and the Graphics made from it is kept for the
            // Drawer's lifetime, so all drawing lands in screen.Image.
            this.screen.Image = new Bitmap(screen.Width, screen.Height);
            g = Graphics.FromImage(this.screen.Image);
        }

        private delegate void noParamDelegate();
    }
}
