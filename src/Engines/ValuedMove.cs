/*
 * Pairs a move with an integer score. Two ValuedMoves are equal only when both the moves (compared
 * with ==) and the scores match. The hash adds the score to the move's hash, so equal objects hash
 * alike.
 */
using Chess.ChessGame;

namespace Chess.Engines
{
    class ValuedMove
    {
        public Move move;
        public int value;

        public ValuedMove(Move move, int val)
        {
            this.move = move;
            value = val;
        }

        public override bool Equals(object obj)
        {
            if (obj is ValuedMove)
            {
                var n = (ValuedMove)obj;
                return (move == n.move && value == n.value);
            }
            return false;
        }

        public override int GetHashCode()
        {
            return move.GetHashCode() + value;
        }

        public override string ToString()
        {
            return move.ToString() + ' ' + value;
        }
    }
}
