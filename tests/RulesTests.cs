using Chess.Board;
using Chess.ChessGame;
using Xunit;

namespace Chess.Tests
{
    public class RulesTests
    {
        [Fact]
        public void FenTellsKnightsFromKings()
        {
            Assert.Equal("RP4prNP4pnBP4pbQP4pqKP4pkBP4pbNP4pnRP4prW", new Position(new ChessRules()).getFEN());
        }
    }
}
