using Chess.Board;
using Chess.ChessGame;
using Xunit;

namespace Chess.Tests
{
    public class RulesTests
    {
        [Fact]
        public void StartingSetupHasTwentyLegalMoves()
        {
            var pos = new Position(new ChessRules());
            Assert.Equal(20, pos.getPossibleMoves().Count);
        }
    }
}
