/*
 * Checks how human clicks, the built-in engines and Game turn positions into moves. Most tests
 * drive a player on its own thread and finish only when the thread ends or after a bounded wait,
 * so a stuck player fails the test instead of hanging it. The Helpers functions build click
 * handlers from positions, turn square names into clicks and read private fields by name. After
 * each Answer, the position has moved on by the returned move, so later calls see the next side to
 * move.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Chess.Board;
using Chess.ChessGame;
using Chess.Engines;
using Chess.Pieces;
using Xunit;
using static Chess.Tests.Helpers;

namespace Chess.Tests
{
    public class PlayTests
    {
        [Fact]
        public void PersonsClickPairIsPlayedWhenLegalAndRefusedOtherwise()
        {
            var pos = new Position(new ChessRules());
            var handler = Handler(pos);
            var person = new HumanPlayer("hrac");
            person.setHandler(handler);
            // The controller gets the start position's legal moves before the person starts, so
            // every click pair is checked against this list.
            var c = new Controler(new AutoResetEvent(false));
            c.setPossibleMoves(pos.getPossibleMoves());
            person.setControler(c);
            var t = new Thread(person.start) { IsBackground = true };
            t.Start();

            // x = 8 * 56 + 10 = 458 lies past the eighth 56-pixel column, so this click hits no
            // tile. The pairs e4-e5 (both empty) and e2-e5 (illegal) must also leave no move.
            handler.click(8 * 56 + 10, 10);
            Click(handler, "e4");
            Click(handler, "e5");
            Click(handler, "e2");
            Click(handler, "e5");
            // Half a second without a move, with the thread still waiting, stands for "refused". A
            // legal pair is needed before the join can succeed.
            Thread.Sleep(500);
            Assert.True(t.IsAlive);
            Assert.Null(c.playersMove);

            Click(handler, "e2");
            Click(handler, "e4");
            Assert.True(t.Join(10000));
            Assert.Equal("pe2-e4", c.playersMove.ToString());
        }

        /// <summary>
        /// a7-a8 must turn the pawn into a queen, and e1-g1 must take the king two tiles and put
        /// the h1 rook on f1.
        /// </summary>
        [Theory]
        [InlineData("Kwe1 pwa7 Kbe8", "a7 a8", "a8", "Q")]
        [InlineData("Kwe1 Rwh1 Kbe8", "e1 g1", "f1", "R")]
        public void PawnOnLastRankBecomesQueenAndKingCastlesByTwoTiles(string setup, string clicks, string square, string piece)
        {
            var pos = new Position(Setup(setup));
            var handler = Handler(pos);
            var person = new HumanPlayer("hrac");
            person.setHandler(handler);
            // The human blocks until its clicks arrive, so it answers on another thread while this
            // one clicks.
            var t = new Thread(() => Answer(person, pos, null));
            t.Start();
            foreach (var s in clicks.Split(' ')) Click(handler, s);
            Assert.True(t.Join(10000));
            // Only the first letter of the piece's text is compared, so "Q" or "R" is enough to
            // name the kind.
            Assert.Equal(piece, pos.get(Sq(square)).piece.ToString().Substring(0, 1));
            Assert.Equal(PieceColor.White, pos.get(Sq(square)).piece.color);
        }

        [Fact]
        public void RookieEngineAnswersWithItsBestValuedLegalMove()
        {
            var pos = new Position(new ChessRules());
            var engine = new RookieEngine("rookie3", 3);
            var first = Answer(engine, pos, null);
            var reply = Answer(new RandomEngine("random"), pos, first);
            // The legal moves are read after the random reply and before the engine's second turn,
            // so they are the moves the engine had to choose from.
            var legal = pos.getPossibleMoves();
            var move = Answer(engine, pos, reply);

            var valued = engine.getValuedMoves();
            Assert.Equal(legal.Count, valued.Count);
            Assert.Contains(move, legal);
            // The price of the position must equal the best value in the list, and the chosen move
            // must carry that value.
            Assert.Equal(valued.Max(v => v.value), engine.getPositionPrice());
            Assert.Contains(valued, v => v.move.Equals(move) && v.value == engine.getPositionPrice());
        }

        [Fact]
        public void RookieEngineSearchesPastAGivenCheckAtItsHorizon()
        {
            // Nine pieces, so depth 1 stays: Qd8-d2+ looks good, but the king takes the queen.
            var setup = "Kwe1 pwa2 pwb2 pwc2 Kbe8 Qbd8 pba7 pbb7 pbc7";
            var pos = new Position(Setup(setup));
            var engine = new RookieEngine("rookie1", 1);
            // The engine's own board is set to the same setup, so its board and pos agree before
            // White's a3 is sent.
            engine.setInitialPosition(Setup(setup));
            var white = pos.getPossibleMoves().First(m => m.ToString() == "pa2-a3");
            pos.playMove(white);
            Answer(engine, pos, white);
            var valued = engine.getValuedMoves();
            Func<string, int> value = m => valued.Single(v => v.move.ToString() == m).value;
            // A margin of 500 is only met if the search went on past the check and saw the king
            // take the queen on d2.
            Assert.True(value("Qd8-d2") > value("Qd8-d7") + 500);
        }

        [Theory]
        [InlineData("")]
        [InlineData("pa2-a3")]
        public void RookieEngineValuesItsFirstMovesAlikeInTheNextGame(string white)
        {
            // The engine keeps its archive of valued positions from one game to the next. As White,
            // or as Black after a3, nothing can be taken within its search.
            var engine = new RookieEngine("rookie2", 2);
            // Null in the first game, so nothing is compared until the second game.
            List<int> values = null;
            for (var game = 0; game < 2; game++)
            {
                engine.setInitialPosition(new ChessRules());
                var pos = new Position(new ChessRules());
                // With an empty string no move matches, last stays null, and the engine moves
                // first as White.
                var last = pos.getPossibleMoves().FirstOrDefault(m => m.ToString() == white);
                if (last != null) pos.playMove(last);
                Answer(engine, pos, last);
                var valued = engine.getValuedMoves().Select(v => v.value).ToList();
                // Only the last values.Count entries are compared. With 20 moves in both games,
                // Skip(0) compares all of them. If the second list were shorter, the lengths would
                // differ and the test would fail.
                if (values != null) Assert.Equal(values, valued.Skip(valued.Count - values.Count));
                values = valued;
            }
        }

        [Theory]
        [InlineData("random")]
        [InlineData("dummy")]
        [InlineData("rookie2")]
        public void OtherPlayersHandALegalMoveAsWhiteAndAsBlack(string kind)
        {
            // Each side gets a fresh instance, so the two players never share state.
            Func<Player> make = () => kind == "random" ? new RandomEngine("random")
                : kind == "dummy" ? (Player)new DummyEngine("dummy", 2) : new RookieEngine("rookie2", 2);
            var pos = new Position(new ChessRules());
            var first = Answer(make(), pos, null);
            Answer(make(), pos, first);
            // Two answers, one per side, must bring the turn back to White.
            Assert.Equal(PieceColor.White, pos.toMove);
        }

        /// <summary>
        /// A RandomEngine whose thread goes on for a while after it has played its move on its own board.
        /// </summary>
        class SlowRandomEngine : RandomEngine
        {
            /// <summary>
            /// running counts calls that are still inside Play. overlaps counts the times a call
            /// began while another was still running.
            /// </summary>
            public int running, overlaps;
            public SlowRandomEngine() : base("slow") { }
            public override void start() { Play(base.start); }
            public override void enemyMoved(Move enemysMove) { Play(() => base.enemyMoved(enemysMove)); }

            void Play(Action move)
            {
                // A result above 1 means an earlier move or reply had not finished its 300 ms
                // sleep yet.
                if (Interlocked.Increment(ref running) > 1) overlaps++;
                move();
                Thread.Sleep(300);
                Interlocked.Decrement(ref running);
            }
        }

        [Fact]
        public void GameAsksAnEngineForItsNextMoveOnlyOnceItsThreadHasEnded()
        {
            var white = new SlowRandomEngine();
            var game = new Game(white, new RandomEngine("random"));
            game.setListViews(Shown(new ListView()), Shown(new ListView()));
            var run = new Thread(game.start) { IsBackground = true };
            run.Start();
            // Four moves give White at least two turns, so a second request could have overlapped
            // the first.
            WaitFor(() => Get<List<Move>>(game, "moves").Count >= 4);
            run.Abort();
            Assert.Equal(0, white.overlaps);
        }

        [Theory]
        [InlineData(typeof(RookKingEndgame))]
        [InlineData(typeof(QueenKingEndgame))]
        [InlineData(typeof(BishopsKingEndgame))]
        public void EndgameSetupsAreLegalAndSharedByTheGameAndItsPlayers(Type rulesType)
        {
            // The checks run on 100 rules objects, each created fresh.
            for (var i = 0; i < 100; i++)
            {
                var rules = (Rules)Activator.CreateInstance(rulesType);
                var pos = new Position(rules);
                var onBoard = 0;
                for (var x = 0; x < 8; x++)
                    for (var y = 0; y < 8; y++)
                        if (pos.get(x, y).piece != null) onBoard++;
                // Pieces are counted by tile, so two pieces placed on one tile would make the
                // count too small.
                Assert.Equal(rules.initialPieces.Count, onBoard);
                Assert.False(pos.isCheck(PieceColor.Black));
            }

            var white = new RookieEngine("rookie3", 3);
            var black = new RandomEngine("random");
            var game = new Game(white, black, (ChessRules)Activator.CreateInstance(rulesType));
            // Both players must hold the game's starting position, not the standard one.
            Assert.Equal(game.pos.getFEN(), Get<Position>(white, "pos").getFEN());
            Assert.Equal(game.pos.getFEN(), Get<Position>(black, "pos").getFEN());

            var move = Answer(white, game.pos, null);
            move = Answer(black, game.pos, move);
            Answer(white, game.pos, move);
            // The engine was made with depth 3, so this asserts that its depth has changed to 5 by
            // its second move in the endgame.
            Assert.Equal(5, white.depth);
        }

        [Theory]
        [InlineData("", "f2 f3 e7 e5 g2 g4 d8 h4", "BlackWins", "1.pf2-f3 pe7-e5 2.pg2-g4 Qd8-h4 ")]
        [InlineData("Kwg1 Rwa1 Kbh8 pbg7 pbh7", "a1 a8", "WhiteWins", "1.Ra1-a8 ")]
        [InlineData("Kwf7 Qwg5 Kbh8", "g5 g6", "Draw", "1.Qg5-g6 ")]
        public void MateOrStalemateShowsTheResultAndAppendsTheGameToTheLog(string setup, string clicks, string result, string record)
        {
            var white = new HumanPlayer("white");
            var black = new HumanPlayer("black");
            var game = new Game(white, black, Setup(setup));
            game.setListViews(Shown(new ListView()), Shown(new ListView()));
            var handler = Handler(game.pos);
            white.setHandler(handler);
            black.setHandler(handler);
            var run = new Thread(game.start) { IsBackground = true };
            run.Start();

            // Clicks come in pairs, from then to, one pair per move.
            var squares = clicks.Split(' ');
            for (var i = 0; i < squares.Length; i += 2)
            {
                // Clicks made before the player to move waits for them are dropped.
                WaitFor(() => ((Get<Thread>(game, "playersThread")?.ThreadState ?? 0) & ThreadState.WaitSleepJoin) != 0);
                Click(handler, squares[i]);
                Click(handler, squares[i + 1]);
                // After pair i / 2, that many moves must be recorded. For example, i = 2 waits for
                // 2 moves.
                WaitForMoves(game, i / 2 + 1);
            }
            Form box = null;
            // The result is read from the open message box. The game thread ends only after that
            // box is closed.
            WaitFor(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm")) != null);
            Assert.Equal(result, Get<string>(box, "msgbox_text"));
            box.Invoke(new MethodInvoker(box.Close));
            Assert.True(run.Join(10000));

            // Only the last three lines are checked, because earlier games may already have been
            // written to the log.
            var log = File.ReadAllLines("log.pgn");
            Assert.Equal(new[] { "[White \"white - human player\"]", "[Black \"black - human player\"]", record },
                log.Skip(log.Length - 3));
        }
    }
}
