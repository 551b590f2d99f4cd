/*
 * Passes a player's chosen move to a waiting game thread. setPossibleMoves supplies the list of
 * allowed moves, and accept stores a listed move in playersMove and then signals the handle given
 * to the constructor.
 */
using System.Collections.Generic;
using System.Threading;
using Chess.Engines;

namespace Chess.ChessGame
{
    class Controler
    {
        EventWaitHandle waitForPlayer;
        List<Move> possibleMoves;
        public Move playersMove; //For human player
        public void setPossibleMoves(List<Move> moves)
        {
            possibleMoves = moves;
        }

        public Controler(EventWaitHandle signal)
        {
            waitForPlayer = signal;
        }

        public bool accept(Move m)
        {
            // setPossibleMoves must be called first, because until then possibleMoves is null and
            // Contains throws NullReferenceException.
            if (possibleMoves.Contains(m))
            {
                playersMove = m;
                waitForPlayer.Set();
                return true;
            }
            return false;
        }
    }
}
