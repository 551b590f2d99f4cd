/*
 * Base for computer players. Subclasses fill valuedMoves and value, and the two getters return
 * them as stored, which is null and 0 until they are set.
 */
using System.Collections.Generic;
using Chess.Board;
using Chess.ChessGame;
using Chess.Pieces;

namespace Chess.Engines
{
    abstract class Engine : Player
    {
        protected List<ValuedMove> valuedMoves;
        protected float value;

        public override List<ValuedMove> getValuedMoves()
        {
            return valuedMoves;
        }

        public override float getPositionPrice()
        {
            return value;
        }
    }
}
