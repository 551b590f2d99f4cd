/*
 * Checks two rules of the position: the FEN text tells knights from kings, and castling is never
 * offered with a rook of the other colour.
 */
using System;
using Chess.Board;
using Chess.ChessGame;
using Xunit;
using static Chess.Tests.Helpers;

namespace Chess.Tests
{
    public class RulesTests
    {
        [Fact]
        public void FenTellsKnightsFromKings()
        {
            // The expected text uses N for each knight and K for the king, so mixing them up would
            // change it.
            Assert.Equal("RP4prNP4pnBP4pbQP4pqKP4pkBP4pbNP4pnRP4prW", new Position(new ChessRules()).getFEN());
        }

        [Theory]
        [InlineData("Kwe1 Rba1 Rbh1 Kbe8", "e1")]
        [InlineData("Kwe1 Rwa8 Rwh8 Kbe8", "e8")]
        public void KingDoesNotCastleWithTheOpponentsRook(string setup, string king)
        {
            var pos = new Position(Setup(setup));
            // The king stands on the e-file (x = 4), and castling would move it two files. A
            // target at x = 2 or x = 6 would mean castling was offered.
            Assert.DoesNotContain(pos.get(Sq(king)).piece.getAccesibleTiles(pos), t => Math.Abs(t.pos.x - 4) == 2);
        }
    }
}
