/*
 * Gets a human's moves from mouse clicks. ClickHandler signals the shared static event when a move
 * is picked. start and enemyMoved block on that event, read the handler's selectedMove and offer
 * it to the Controler, waiting again until a move is accepted. setHandler and setControler must
 * both be called before a move is needed.
 */
using System.Collections.Generic;
using System.Threading;
using Chess.ChessGame;
using Chess.Engines;
using Chess.GUI;

namespace Chess
{
    class HumanPlayer : Player //GUI => Human player
    {
        /// <summary>
        /// The event is static, so every HumanPlayer and its handler share it; an AutoResetEvent
        /// lets one WaitOne through per Set.
        /// </summary>
        public static EventWaitHandle waitForPlayer = new AutoResetEvent(false); //True when mouse is clicked, set by Human
        private ClickHandler handler;

        public override float getPositionPrice()
        {
            return float.NaN;
        }

        public override List<ValuedMove> getValuedMoves()
        {
            return null;
        }

        public HumanPlayer(string name)
        {
            engine = "Human player";
            this.name = name + " - human player";
        }

        public void setHandler(ClickHandler h)
        {
            handler = h;
            h.setHandle(waitForPlayer);
        }

        public override void enemyMoved(Move enemysMove)
        {
            Move k = null;
            // Clicks made while the other player was thinking are dropped.
            waitForPlayer.Reset();
            do
            {
                // Each WaitOne consumes one signal, so a rejected move needs a new pair of clicks.
                waitForPlayer.WaitOne();
                k = handler.selectedMove;
            } while (!controler.accept(k));
        }

        public override void start()
        {
            Move k = null;
            // Unlike enemyMoved, nothing is reset here, so a signal already pending is taken at
            // once.
            do
            {
                waitForPlayer.WaitOne();
                k = handler.selectedMove;
            } while (!controler.accept(k));
        }

        private void readMove()
        {
        }
    }
}
