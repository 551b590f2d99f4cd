/*
 * Opens the real main window on a thread of its own and checks the board drawing, human play
 * against the white engine, the move list with its values, and shutdown. Every UI read and click
 * goes through Invoke or BeginInvoke, because the form belongs to its own thread. Each test closes
 * the window and joins its thread, so one test's window does not outlive that test.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Chess.Board;
using Chess.ChessGame;
using Chess.GUI;
using Xunit;
using static Chess.Tests.Helpers;

namespace Chess.Tests
{
    public class WindowTests
    {
        /// <summary>
        /// Runs Form1 as Program does, on a thread of its own.
        /// </summary>
        static Form1 Open(out Thread ui)
        {
            Form1 form = null;
            var shown = new ManualResetEvent(false);
            ui = new Thread(() =>
            {
                form = new Form1();
                form.Shown += (s, e) => shown.Set();
                Application.Run(form);
            });
            ui.IsBackground = true;
            ui.Start();
            Assert.True(shown.WaitOne(30000));
            return form;
        }

        static void Close(Form1 form, Thread ui)
        {
            // BeginInvoke returns at once, and the join then waits for Application.Run to end
            // after the form closes.
            form.BeginInvoke(new MethodInvoker(form.Close));
            Assert.True(ui.Join(30000));
        }

        [Fact]
        public void WindowOpensOnTheBoardAndWhitePlaysItsValuedMoves()
        {
            Thread ui;
            var form = Open(out ui);
            try
            {
                Plays(form);
            }
            finally
            {
                Close(form, ui);
            }
        }

        static void Plays(Form1 form)
        {
            var game = Get<Game>(form, "g");
            var board = Get<PictureBox>(form, "mainScreen");
            // White is an engine here and moves first, so the board is read only after that move.
            WaitForMoves(game, 1);

            // a6 is an empty light tile; the first move's from tile is outlined in red.
            var from = Get<List<Move>>(game, "moves")[0].from.pos;
            // The pixel at the middle of the from tile's left edge, x * 56 and (7 - y) * 56 + 28,
            // must turn pure red. Row 7 - y is used because rank 1 is drawn at the bottom.
            WaitFor(() => (Color)form.Invoke(new System.Func<Color>(() =>
                Pixel(board, from.x * 56, (7 - from.y) * 56 + 28))) == Color.FromArgb(255, 0, 0));
            // a6 is x = 0, y = 5, so its centre is (28, 2 * 56 + 28) = (28, 140).
            Assert.Equal(Color.FromArgb(240, 217, 181), (Color)form.Invoke(new System.Func<Color>(() =>
                Pixel(board, 28, 2 * 56 + 28))));

            var handler = Get<ClickHandler>(form, "handler");
            // Black's clicks run on the UI thread, as real clicks would.
            form.Invoke(new MethodInvoker(() => { Click(handler, "e7"); Click(handler, "e5"); }));
            WaitForMoves(game, 3);

            var left = Get<ListView>(form, "listView2");
            var values = new List<int>();
            WaitFor(() =>
            {
                // Each item is "move value", and the number after the first space is parsed.
                form.Invoke(new MethodInvoker(() => values = left.Items.Cast<ListViewItem>()
                    .Select(i => int.Parse(i.Text.Split(' ')[1])).ToList()));
                return values.Count > 0;
            });
            // The values must be listed from best to worst.
            Assert.Equal(values.OrderByDescending(v => v), values);
        }

        [Fact]
        public void ClosingTheWindowStopsThePlayersThreadAndTheGame()
        {
            Thread ui;
            var form = Open(out ui);
            var game = Get<Game>(form, "g");
            WaitForMoves(game, 1);
            Thread person = null;
            // The player's thread must be running before the close, so the join below shows that
            // closing ended it.
            WaitFor(() => (person = Get<Thread>(game, "playersThread")) != null && person.IsAlive);

            Close(form, ui);
            Assert.True(person.Join(10000));
            Assert.True(Get<bool>(game, "hasEnded"));

            // A game opened after that one has ended still runs.
            form = Open(out ui);
            game = Get<Game>(form, "g");
            WaitForMoves(game, 1);
            Close(form, ui);
        }

        [Fact]
        public void TileValueMapPaintsEachValueOnItsTile()
        {
            var pos = new Position(new ChessRules());
            var board = Screen();
            // The tile size of 56 matches the pixel arithmetic below.
            new Drawer(board, 56, "").drawTileValues(pos.tileValues);
            for (var x = 0; x < 8; x++)
                for (var y = 0; y < 8; y++)
                    Assert.Equal(Color.FromArgb(0, 0, pos.tileValues[new Point2D(x, y)][1] * 255 / 20),
                        Pixel(board, x * 56 + 50, (7 - y) * 56 + 50));
        }
    }
}
