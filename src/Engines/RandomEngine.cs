/*
 * Plays random legal moves while keeping its own Position in step with the game. The opponent's
 * move is played into pos, random moves are drawn until the Controler accepts one, and the
 * accepted move is played too. setControler must be called before start or enemyMoved.
 */
using System.Collections.Generic;
using Chess.Board;
using Chess.ChessGame;

namespace Chess.Engines
{
    class RandomEngine:Engine
    {
        private readonly System.Random r;
        private Position pos;

        public RandomEngine(string name)
        {
            engine = "RandomEngine";
            this.name = name + " - RandomEngine";
            rating = 0;
            r = new System.Random();
            pos = new Position(initPosition);
        }

        public override float getPositionPrice()
        {
            return float.NaN;
        }

        public override List<ValuedMove> getValuedMoves()
        {
            return null;
        }

        public override void enemyMoved(Move enemysMove)
        {
            pos.playMove(enemysMove);
            var l = pos.getPossibleMoves();
            // r.Next(Count) gives an index in 0..Count-1. With no legal moves Count is 0, r.Next
            // returns 0 and the indexing throws ArgumentOutOfRangeException.
            var m = l[r.Next(l.Count)];
            do
            {
                m = l[r.Next(l.Count)];
            } while (!controler.accept(m));
            // The move is played only after it is accepted, so pos follows the same sequence as
            // the game.
            pos.playMove(m);
        }

        public override void start()
        {
            var l = pos.getPossibleMoves();
            var m = l[r.Next(l.Count)];
            do
            {
                m = l[r.Next(l.Count)];
            } while (!controler.accept(m));
            pos.playMove(m);
        }

        public override void setInitialPosition(Rules rules)
        {
            // The base call comes first so initPosition already holds the new rules when the
            // position is rebuilt from them.
            base.setInitialPosition(rules);
            pos = new EnginePosition(initPosition);
        }
    }
}
