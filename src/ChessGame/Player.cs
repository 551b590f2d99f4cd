/*
 * Base for human and engine players. Each player gets a Controler through setControler and submits
 * moves by calling its accept. start makes a move with no opponent move before it, while
 * enemyMoved takes the opponent's move and answers it. initPosition holds the standard setup until
 * setInitialPosition replaces it.
 */
using System.Collections.Generic;
using Chess.Engines;

namespace Chess.ChessGame
{
    abstract class Player
    {
        public string name;
        public string engine;
        public int rating;
        protected Controler controler;
        protected Rules initPosition = new ChessRules();

        public abstract List<ValuedMove> getValuedMoves();
        public abstract float getPositionPrice();
        public abstract void enemyMoved(Move enemysMove);
        public abstract void start();
        public void setControler(Controler c)
        {
            controler = c;
        }

        public virtual void setInitialPosition(Rules rules)
        {
            initPosition = rules;
        }
    }
}
