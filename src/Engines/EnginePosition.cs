/*
 * Extends Position with a running material balance, positive for White and negative for Black. It
 * is kept current by overriding addPiece and removePiece, so captures, promotions and takeBack
 * adjust it without a recount. It also exposes the piece lists, a turn switch and getPrice, which
 * totals per-piece engine scores in one of three ways.
 */
using System.Collections.Generic;

namespace Chess.Engines
{
    using Board;
    using ChessGame;
    using Pieces;

    /// <summary>
    /// Rozsireni tridy Position pro potreby enginu
    /// </summary>
    class EnginePosition:Position
    {
        private Dictionary<PieceType, int> absoluteValue;

        private void createValues()
        {
            absoluteValue.Add(PieceType.King, 800);
            absoluteValue.Add(PieceType.Queen, 900);
            absoluteValue.Add(PieceType.Rook, 500);
            absoluteValue.Add(PieceType.Bishop, 300);
            absoluteValue.Add(PieceType.Knight, 300);
            absoluteValue.Add(PieceType.pawn, 100);
        }

        public EnginePosition(Rules r):base(r)
        {
            // The base constructor has already run, and it places pieces without addPiece, so no
            // override runs before this dictionary exists. The sum is then counted once from the
            // lists, kings included.
            absoluteValue = new Dictionary<PieceType, int>();
            createValues();
            materialSum = cumputeMaterialSum();
        }

        private int cumputeMaterialSum()
        {
            int m=0;
            foreach (Piece p in whitePieces)
            {
                m += absoluteValue[p.type];
            }
            foreach (Piece p in blackPieces)
            {
                m -= absoluteValue[p.type];
            }
            return m;
        }

        //aktualni souhrn materialu (bily kladne, cerny zaporne): kral=800, dama=900, vez=500, strelec=300, kun=300, pesak=100
        public int materialSum;

        protected override void addPiece(Piece p)
        {
            // Example: White capturing a black rook while promoting to a queen gives +500 for the
            // rook, -100 for the pawn and +900 for the queen, a net +1300. Castling bypasses these
            // overrides and leaves materialSum unchanged.
            if (p.color == PieceColor.White) materialSum += absoluteValue[p.type];
            else materialSum -= absoluteValue[p.type];
            base.addPiece(p);
        }
        

        protected override void removePiece(Piece p)
        {
            if (p.color == PieceColor.White) materialSum -= absoluteValue[p.type];
            else materialSum += absoluteValue[p.type];
            base.removePiece(p);
        }


        /// <summary>
        /// Returns the live list, so changes made through it alter the position itself.
        /// </summary>
        public List<Piece> getWhitePieces()
        {
            return whitePieces;
        }

        public List<Piece> getBlackPieces()
        {
            return blackPieces;
        }

        public void EngineSwitchTurn()
        {
            switchTurn();
        }


        private int eval(Piece p)
        {
            // The mobility score is multiplied by 1000 - value before dividing by 900, so a pawn
            // keeps all of it and a queen a ninth. Each move made costs 10 and each reachable tile
            // adds 1. Example: a knight with enginePrice[0] 90, moved twice, reaching 8 tiles: 90
            // × 700 / 900 = 70, then + 300 - 20 + 8 = 358.
            return p.enginePrice[0] * (1000 - absoluteValue[p.type]) / 900 + absoluteValue[p.type] - p.enginePrice[1] * 10 + p.enginePrice[3];
        }

        /// <summary>
        /// Vrati cenu na aktualni pozici
        /// type = 0 - soucet enginePrice[0] a materialu, type = 1 - pocita custom vzorecek, type = 3 - soucet enginePrice[2], jinak 0
        /// </summary>
        public int getPrice(int type)
        {
            int price = 0;
            // Each case adds White's pieces and subtracts Black's. Type 2, like any other unlisted
            // value, falls to the default and yields 0.
            switch (type)
            {
                //enginePrice[0]
                case 0:
                    price = 0;
                    foreach (Piece p in whitePieces)
                    {
                        price += p.enginePrice[0] + absoluteValue[p.type];
                    }
                    foreach (Piece p in blackPieces)
                    {
                        price -= p.enginePrice[0] + absoluteValue[p.type];
                    }
                    return price;
                //custom vzorecek
                case 1:
                    price = 0;
                    foreach (Piece p in whitePieces)
                    {
                        price += eval(p);
                    }
                    foreach (Piece p in blackPieces)
                    {
                        price -= eval(p);
                    }
                    return price;
                //enginePrice[2]
                case 3:
                    price = 0;
                    foreach (Piece p in whitePieces)
                    {
                        price += p.enginePrice[2];
                    }
                    foreach (Piece p in blackPieces)
                    {
                        price -= p.enginePrice[2];
                    }
                    return price;
                default:
                    return 0;
            }
        }
    }
}
