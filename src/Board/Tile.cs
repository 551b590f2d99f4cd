using System;
using System.Collections.Generic;
namespace Chess.Board {
    using Pieces;

    /// <summary>
    /// Reprezentuje policko, ktere je vlastnikem figury, ta hlidakolem sebe policka - policka maji svoje souradnice, mozne hodnoty pro potreby enginu (bila a cerna zvlast), a znaji svoje sousedy
    /// </summary>
    class Tile {
        public int whiteValue;
        public int blackValue;

        public Point2D pos;
        public Piece piece;
        public Dictionary<Direction, Tile> neibhours;

        public bool isFree() {
            return (piece == null);
        }

        public Tile() {
            neibhours = new Dictionary<Direction, Tile>();
        }

        /// <summary>
        /// Equality and the hash use only pos, so tiles on different boards with the same
        /// coordinates are equal.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj is Tile) {
                Tile obj2 = (Tile)obj;
                return obj2.pos.Equals(pos);
            }
            return false;
        }

        public override int GetHashCode() {
            return pos.GetHashCode();
        }

        public override string ToString() {
            return pos.ToString();
        }

        /// <summary>
        /// A tile whose coordinates add up to an even number is dark: (0,0) is Black and (1,0) is
        /// White.
        /// </summary>
        public PieceColor getColor() {
            if ((pos.x + pos.y) % 2 == 0)
                return PieceColor.Black;
            else
                return PieceColor.White;
        }
    }
}
