using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Chess.Board;
using Chess.ChessGame;
using Chess.GUI;
using Chess.Pieces;
using Xunit;

// The human players share a static wait handle, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Chess.Tests
{
    static class Helpers
    {
        public static T Get<T>(object o, string field)
        {
            return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        public static void WaitFor(Func<bool> done, int ms = 60000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (!done())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Waits until the game has played the given number of moves, White first. The count goes up
        /// before a move is played, and the side to move flips for a moment while the legal moves are
        /// listed, so only both together show the last move as played.
        /// </summary>
        public static void WaitForMoves(Game game, int played)
        {
            var next = played % 2 == 1 ? PieceColor.Black : PieceColor.White;
            WaitFor(() => Get<List<Move>>(game, "moves").Count == played && game.pos.toMove == next);
        }

        public static Point2D Sq(string s)
        {
            return new Point2D(s[0] - 'a', s[1] - '1');
        }

        /// <summary>
        /// "Kwe1 pba7" puts a white king on e1 and a black pawn on a7; "" is the starting setup.
        /// </summary>
        public static ChessRules Setup(string pieces)
        {
            var r = new ChessRules();
            if (pieces == "") return r;
            r.initialPieces.Clear();
            r.initialPositions.Clear();
            foreach (var p in pieces.Split(' '))
            {
                r.initialPieces.Add(Piece.createPiece((PieceType)"pNBRQK".IndexOf(p[0]),
                    p[1] == 'w' ? PieceColor.White : PieceColor.Black));
                r.initialPositions.Add(Sq(p.Substring(2)));
            }
            return r;
        }

        public static T Shown<T>(T control) where T : Control
        {
            control.CreateControl();
            Assert.NotEqual(IntPtr.Zero, control.Handle);
            return control;
        }

        /// <summary>
        /// A picture box with its window handle, as Form1's board has when the game draws on it.
        /// </summary>
        public static PictureBox Screen()
        {
            return Shown(new PictureBox { Width = 457, Height = 457 });
        }

        public static ClickHandler Handler(Position pos)
        {
            HumanPlayer.waitForPlayer.Reset();
            return new ClickHandler(pos, new Drawer(Screen(), 56, ""));
        }

        /// <summary>
        /// Clicks the middle of a tile, rank 1 at the bottom as the Drawer paints it.
        /// </summary>
        public static void Click(ClickHandler h, string square)
        {
            var p = Sq(square);
            h.click(p.x * 56 + 28, (7 - p.y) * 56 + 28);
        }

        /// <summary>
        /// Lets a player move on pos as Game asks it to (start for White's first move, else
        /// enemyMoved), plays the move the Controler accepted and returns it.
        /// </summary>
        public static Move Answer(Player player, Position pos, Move last)
        {
            var c = new Controler(new AutoResetEvent(false));
            c.setPossibleMoves(pos.getPossibleMoves());
            player.setControler(c);
            var t = new Thread(() => { if (last == null) player.start(); else player.enemyMoved(last); });
            t.IsBackground = true;
            t.Start();
            Assert.True(t.Join(120000), player.name + " gave no legal move");
            pos.playMove(c.playersMove);
            return c.playersMove;
        }

        public static Color Pixel(PictureBox box, int x, int y)
        {
            return ((Bitmap)box.Image).GetPixel(x, y);
        }
    }
}
