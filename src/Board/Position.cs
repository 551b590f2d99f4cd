/*
 * Holds a board as a grid of tiles linked to their eight neighbours, with each piece kept in a
 * per-color list and pointing back to its tile. The constructor builds the grid from the Rules
 * sizes and places the Rules' initial pieces. playMove and takeBack keep the grid, the color lists
 * and the side to move in step, so a takeBack given the same Move and captured piece restores the
 * earlier position. getAccesibleTiles generates moves for the side to move and, as it goes, writes
 * engine scores from the tileValues table into each piece's enginePrice slots. Subclasses hook
 * addPiece and removePiece to follow captures and promotions.
 */
using System;
using System.Collections.Generic;
namespace Chess.Board {
    using ChessGame;
    using Pieces;

    /// <summary>
    /// Reprezentuje pozici na sachovnici, metoda Position.get (s parametrem Point2D nebo ints) provadi pristup k tilum, je mozne volat s velikostmi mimo pole a pak je vraceno null
    /// </summary>
    class Position {
        /// <summary>
        /// Klicem je pozice, value je zvlast hodnota policka pro cerneho a bileho
        /// </summary>
        public Dictionary<Point2D, int[]> tileValues;
        private Rules rules;
        private int sizeX;
        private int sizeY;
        /// <summary>
        /// Indexed [x, y]; after construction every cell holds a Tile, and get is the
        /// bounds-checked way to reach one.
        /// </summary>
        private Tile[,] tiles;

        /// <summary>
        /// Kdo je na tahu
        /// </summary>
        public PieceColor toMove;

        /// <summary>
        /// Figury bileho a cerneho
        /// </summary>
        protected List<Piece> whitePieces, blackPieces;

        /// <summary>
        /// Walks the grid with x outer and y inner, so each x line is written from y = 0 upward. A
        /// run of empty tiles becomes one count, written before the next piece and again at the end
        /// of the line. Example: a white rook at y = 0, six empty tiles and a black king at y = 7
        /// give the rook's uppercase letter, 6, then the king's lowercase letter. Nothing is
        /// written between lines, and the side to move ends the string as W or B.
        /// </summary>
        public String getFEN() {
            System.Text.StringBuilder fen = new System.Text.StringBuilder();
            for (int x = 0; x < sizeX; x++) {
                int consecEmptySpaces = 0;
                for (int y = 0; y < sizeY; y++) {
                    if (tiles[x, y].piece == null) {
                        consecEmptySpaces++;
                        continue;
                    }

                    if (consecEmptySpaces > 0) {
                        fen.Append(consecEmptySpaces);
                    }
                    // Reset here so the empties before this piece are not counted again in the
                    // next run.
                    consecEmptySpaces = 0;

                    // The letter is the piece's own symbol (N for a knight, K for a king),
                    // uppercase for White and lowercase for Black.
                    fen.Append(tiles[x, y].piece.color == PieceColor.White ? tiles[x, y].piece.ToString()[0].ToString().ToUpper() : tiles[x, y].piece.ToString()[0].ToString().ToLower());
                }
                // Writes the trailing run; an x line with all 8 tiles empty yields 8.
                if (consecEmptySpaces > 0)
                    fen.Append(consecEmptySpaces);
            }
            fen.Append((toMove == PieceColor.White ? "W" : "B"));

            return fen.ToString();
        }

        /// <summary>
        /// Fills an 8×8 table whatever the Rules sizes, so tile values exist only for coordinates 0
        /// to 7. Index 0 is White's value and index 1 is Black's. White's value grows with j and
        /// Black's shrinks, so each side favours tiles nearer the rank it promotes on (y = 7 for
        /// White, y = 0 for Black). The first pass sets a base from j, with a higher band on the
        /// four centre tiles. The second pass adds a bonus from i. Example: (3,3) gets {14,15},
        /// then +4 makes {18,19}.
        /// </summary>
        private void createValues() {
            tileValues = new Dictionary<Point2D, int[]>();

            for (int i = 0; i <= 7; i++) {
                for (int j = 0; j <= 7; j++) {
                    if ((i == 3) || (i == 4)) {
                        if ((j == 3) || (j == 4)) {
                            tileValues.Add(new Point2D(i, j), new int[] { 12 + j - 1, 19 - j - 1 });
                            continue;
                        }
                    }
                    // The 2..5 and 1..6 bands give the same {1 + j, 8 - j}. Edge tiles get one
                    // less on each side, {j, 7 - j}, so (0,0) ends as {0,7} and (2,2) as {3,6} + 3
                    // = {6,9}.
                    if ((i >= 2) && (i <= 5) && (j >= 2) && (j <= 5))
                        tileValues.Add(new Point2D(i, j), new int[] { 2 + j - 1, 9 - j - 1 });
                    else if ((i >= 1) && (i <= 6) && (j >= 1) && (j <= 6))
                        tileValues.Add(new Point2D(i, j), new int[] { 2 + j - 1, 9 - j - 1 });
                    else
                        tileValues.Add(new Point2D(i, j), new int[] { 1 + j - 1, 8 - j - 1 });
                }
            }
            // The i bonus is 0 for i = 0 or 7, 2 for 1 or 6, 3 for 2 or 5 and 4 for 3 or 4. It
            // goes equally to both colors, so it rewards central i without shifting the balance
            // between White and Black.
            for (int i = 0; i < 8; i++) {
                for (int j = 0; j < 8; j++) {
                    int add = 0;
                    switch (i) {
                        case 1:
                        case 6: add = 2;
                            break;
                        case 2:
                        case 5: add = 3;
                            break;
                        case 3:
                        case 4: add = 4;
                            break;
                    }
                    // A lookup with a freshly made Point2D finds the entry only if Point2D
                    // compares by coordinates; every tileValues lookup in this class relies on
                    // that.
                    tileValues[new Point2D(i, j)][0] += add;
                    tileValues[new Point2D(i, j)][1] += add;
                }
            }
        }

        public Tile get(Point2D pos) {
            return get(pos.x, pos.y);
        }

        /// <summary>
        /// Returns null for any coordinate off the grid instead of throwing. The constructor relies
        /// on this to store null neighbours at the edges, and callers must check for null.
        /// </summary>
        public Tile get(int x, int y) {
            if (x >= 0 && x < sizeX && y >= 0 && y < sizeY)
                return tiles[x, y];
            else
                return null;
        }

        /// <summary>
        /// The point must be on the board, because get returns null for anything else and isFree is
        /// then called on that result.
        /// </summary>
        public bool isFree(Point2D tile) {
            return get(tile).isFree();
        }

        /// <summary>
        /// Bonus by pawn advance, indexed by y - 1 for White and 6 - y for Black. A white pawn at y
        /// = 1 or a black one at y = 6 scores 0; at y = 6 for White or y = 1 for Black it scores
        /// 60.
        /// </summary>
        private int[] pawnPosValues = { 0, 3, 6, 9, 20, 60 };

        private bool[] castlingPossibility = { true, true, true, true };

        /// <summary>
        /// Order matters here. All tiles must exist before neighbours are linked, because get hands
        /// back the stored Tile. Pieces are placed last, onto finished tiles.
        /// </summary>
        public Position(Rules rules) {
            createValues();
            this.rules = rules;

            sizeX = rules.boardSizeX;
            sizeY = rules.boardSizeY;

            tiles = new Tile[sizeX, sizeY];
            whitePieces = new List<Piece>();
            blackPieces = new List<Piece>();

            toMove = PieceColor.White;

            //nastaveni poli
            for (int i = 0; i < sizeX; i++)
                for (int j = 0; j < sizeY; j++) {
                    tiles[i, j] = new Tile();
                    tiles[i, j].pos = new Point2D(i, j);
                    tiles[i, j].piece = null;
                }

            //nastaveni jednotlivych sousedu
            for (int i = 0; i < sizeX; i++) {
                for (int j = 0; j < sizeY; j++) {
                    // North is +y and East is +x. Off-board directions are stored as null, so
                    // every tile has all eight keys and readers of neibhours must skip null
                    // values.
                    tiles[i, j].neibhours.Add(Direction.North, get(i, j + 1));
                    tiles[i, j].neibhours.Add(Direction.West, get(i - 1, j));
                    tiles[i, j].neibhours.Add(Direction.East, get(i + 1, j));
                    tiles[i, j].neibhours.Add(Direction.South, get(i, j - 1));
                    tiles[i, j].neibhours.Add(Direction.NorthWest, get(i - 1, j + 1));
                    tiles[i, j].neibhours.Add(Direction.SouthWest, get(i - 1, j - 1));
                    tiles[i, j].neibhours.Add(Direction.NorthEast, get(i + 1, j + 1));
                    tiles[i, j].neibhours.Add(Direction.SouthEast, get(i + 1, j - 1));
                }
            }

            //pozice jednotlivych figurek
            for (int i = 0; i < rules.initialPieces.Count; i++) {
                // initialPieces and initialPositions are paired by index, so they need the same
                // length. The Piece objects from Rules are used as they are, so their tile fields
                // now point into this position.
                rules.initialPieces[i].tile = this.get(rules.initialPositions[i]);
                rules.initialPieces[i].tile.piece = rules.initialPieces[i];
                if (rules.initialPieces[i].color == PieceColor.White)
                    whitePieces.Add(rules.initialPieces[i]);
                else
                    blackPieces.Add(rules.initialPieces[i]);
            }

            // Each color needs a king, since isCheck and getAccesibleTiles read its tile; if a
            // color has several, the last one in list order is kept.
            foreach (Piece p in whitePieces) {
                if (p.type == PieceType.King) wKing = p;
            }

            foreach (Piece p in blackPieces) {
                if (p.type == PieceType.King) bKing = p;
            }
        }

        /// <summary>
        /// Vrati, zda dana barva sachuje, barva odpovida sachovanemu
        /// </summary>
        public bool isCheck(PieceColor color) {
            // color is the side being checked. The method scans every reachable tile of each
            // opposing piece and compares it with that king's tile, with Tile.Equals matching by
            // position. It stops at the first hit.
            switch (color) {
                case PieceColor.White:
                    foreach (Piece p in blackPieces) {
                        List<Tile> tiles = p.getAccesibleTiles(this);
                        foreach (Board.Tile t in tiles) {
                            if (t.Equals(wKing.tile)) {
                                return true;
                            }
                        }
                    }
                    break;

                case PieceColor.Black:
                    foreach (Piece p in whitePieces) {
                        List<Tile> tiles = p.getAccesibleTiles(this);
                        foreach (Board.Tile t in tiles) {
                            // For Black's king, tiles a white pawn reaches on its own y are
                            // skipped, so only that pawn's targets on another y count.
                            if (p.type == PieceType.pawn && t.pos.y == p.tile.pos.y)
                                continue;
                            if (t.Equals(bKing.tile)) {
                                return true;
                            }
                        }
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Set once in the constructor. playMove and takeBack move these same objects, so their
        /// tile fields stay current.
        /// </summary>
        private Piece wKing, bKing;

        /// <summary>
        /// Odebrani figury z pozice
        /// </summary>
        protected virtual void removePiece(Piece p) {
            // p.tile is left pointing at the tile p was removed from; takeBack relies on this to
            // put a captured piece back with addPiece.
            p.tile.piece = null;
            if (p.color == PieceColor.White)
                whitePieces.Remove(p);
            else
                blackPieces.Remove(p);
        }

        /// <summary>
        /// Pridani figury do pozice
        /// </summary>
        protected virtual void addPiece(Piece p) {
            // p.tile must be set before the call. The piece joins the end of its list, so list
            // order can change across a capture and takeBack.
            p.tile.piece = p;
            if (p.color == PieceColor.White)
                whitePieces.Add(p);
            else
                blackPieces.Add(p);
        }

        /// <summary>
        /// Provede tah, hlida i rosadu a promenu pesce
        /// </summary>
        public virtual void playMove(Move m) {
            get(m.from.pos).piece.enginePrice[1]++;
            // enginePrice[1] counts how often a piece has moved, and takeBack decrements it. A
            // king moving more than one column is treated as castling, and the rook on that side's
            // corner moves next to it. Example: White king 4,0 to 6,0 moves the rook 7,0 to 5,0;
            // toward x = 0 the rook goes 0,0 to 3,0. Castling moves the pieces directly, without
            // addPiece or removePiece.
            if (get(m.from.pos).piece.type == PieceType.King && Math.Abs(m.from.pos.x - m.to.pos.x) > 1) {
                //jde o rosadu
                Point2D rookFrom = new Point2D(m.from.pos.x < m.to.pos.x ? 7 : 0, (get(m.from.pos).piece.color == PieceColor.White ? 0 : 7));
                Point2D rookTo = new Point2D((m.from.pos.x < m.to.pos.x ? 5 : 3), (get(m.from.pos).piece.color == PieceColor.White ? 0 : 7));
                get(m.to.pos).piece = get(m.from.pos).piece;
                get(m.from.pos).piece = null;
                get(m.to.pos).piece.tile = get(m.to.pos);
                get(rookTo).piece = get(rookFrom).piece;
                get(rookFrom).piece = null;
                get(rookTo).piece.tile = get(rookTo);
            }
            else {
                // The capture goes through removePiece so subclasses see it. It must come before
                // the mover lands, because removePiece clears the captured piece's tile.
                if (get(m.to.pos).piece != null)
                    removePiece(get(m.to.pos).piece);

                // m.piece is the type recorded when the Move was built. The new piece's color
                // follows the target rank, White for y = 7 and Black for y = 0. The pawn is
                // replaced by a new object of type m.promotion rather than changed in place.
                if (m.piece == PieceType.pawn && (m.to.pos.y == 7 || m.to.pos.y == 0)) {
                    removePiece(get(m.from.pos).piece);
                    Piece p = Piece.createPiece(m.promotion, ((m.to.pos.y == 7) ? PieceColor.White : PieceColor.Black));
                    p.tile = get(m.to.pos);
                    addPiece(p);
                }
                else {
                    get(m.to.pos).piece = get(m.from.pos).piece;
                    get(m.from.pos).piece = null;
                    get(m.to.pos).piece.tile = get(m.to.pos);
                }
            }
            // Runs on every branch, so the side to move flips exactly once per playMove.
            switchTurn();
        }

        /// <summary>
        /// Vrati prave zahraly tah, p je sebrana figura, pokud nebyla zadna sebrana, pouzit null
        /// </summary>
        public virtual void takeBack(Move m, Piece p) {
            get(m.to.pos).piece.enginePrice[1]--;
            // Expects the Move just played, with the board as playMove left it. Castling is undone
            // with the same rook tiles playMove computed, found from the color of the king now on
            // m.to.
            if (get(m.to.pos).piece.type == PieceType.King && Math.Abs(m.from.pos.x - m.to.pos.x) > 1) {
                //jde o rosadu
                Point2D rookFrom = new Point2D(m.from.pos.x < m.to.pos.x ? 7 : 0, (get(m.to.pos).piece.color == PieceColor.White ? 0 : 7));
                Point2D rookTo = new Point2D((m.from.pos.x < m.to.pos.x ? 5 : 3), (get(m.to.pos).piece.color == PieceColor.White ? 0 : 7));
                get(m.from.pos).piece = get(m.to.pos).piece;
                get(m.from.pos).piece.tile = get(m.from.pos);
                get(m.to.pos).piece = null;
                get(rookFrom).piece = get(rookTo).piece;
                get(rookFrom).piece.tile = get(rookFrom);
                get(rookTo).piece = null;
            }
            else {
                get(m.from.pos).piece = get(m.to.pos).piece;
                get(m.from.pos).piece.tile = get(m.from.pos);
                get(m.to.pos).piece = null;
                // The captured piece still refers to m.to, so addPiece puts it back there; this
                // must come after m.to is cleared.
                if (p != null)
                    addPiece(p);

                // King is the no-promotion value set by Move's two-argument constructor. Any other
                // value means the piece now on m.from is swapped for a newly created pawn of its
                // color, not the pawn object removed in playMove.
                if (m.promotion != PieceType.King) {
                    Piece temp = Piece.createPiece(PieceType.pawn, get(m.from.pos).piece.color);
                    temp.tile = get(m.from.pos);
                    removePiece(get(m.from.pos).piece);
                    addPiece(temp);
                }
            }
            switchTurn();
        }

        /// <summary>
        /// Zmeni tah
        /// </summary>
        protected void switchTurn() {
            toMove = (toMove == PieceColor.White ? PieceColor.Black : PieceColor.White);
        }

        /// <summary>
        /// Vrati dostupne tahy na aktualni pozici
        /// </summary>
        public List<Move> getAccesibleTiles() {
            // Builds moves for the side to move only, from each piece's getAccesibleTiles, with no
            // check filtering here. As a side effect it rewrites enginePrice[0] and enginePrice[3]
            // for the mover's pieces only, so the other color keeps the values from its last
            // generation.
            List<Move> moves = new List<Move>();
            Dictionary<Point2D, int> tilesMe = new Dictionary<Point2D, int>();

            switch (toMove) {
                case PieceColor.Black:
                    tilesMe = new Dictionary<Point2D, int>();
                    // tilesMe maps each on-board tile around the enemy king to the mover's value
                    // for it. A piece reaching such a tile therefore scores that value twice.
                    foreach (Tile t in wKing.tile.neibhours.Values) {
                        if (t != null) tilesMe.Add(t.pos, tileValues[t.pos][1]);
                    }
                    foreach (Piece p in blackPieces) {
                        List<Tile> tiles = p.getAccesibleTiles(this);
                        p.enginePrice[0] = 0;
                        foreach (Tile t in tiles) {
                            // enginePrice[0] is the mover's tile value summed over all reachable
                            // tiles, plus the king-zone extra, plus twice the value of the tile
                            // the piece stands on. enginePrice[3] is the number of reachable
                            // tiles.
                            p.enginePrice[0] += tileValues[t.pos][1];
                            if (tilesMe.ContainsKey(t.pos)) {
                                p.enginePrice[0] += tilesMe[t.pos];
                            }
                        }
                        p.enginePrice[0] += 2 * tileValues[p.tile.pos][1];
                        p.enginePrice[3] = tiles.Count;
                        foreach (Tile t in tiles) {
                            if (p.type == PieceType.pawn) {
                                // The pawn bonus is added once per reachable tile, so a black pawn
                                // at y = 3 with two targets gains 2 × pawnPosValues[3] = 18. A
                                // target on y = 0 becomes four moves, one per promotion choice.
                                p.enginePrice[0] += pawnPosValues[6 - p.tile.pos.y];
                                if (t.pos.y == 0) {
                                    moves.Add(new Move(p.tile, t, PieceType.Queen));
                                    moves.Add(new Move(p.tile, t, PieceType.Rook));
                                    moves.Add(new Move(p.tile, t, PieceType.Bishop));
                                    moves.Add(new Move(p.tile, t, PieceType.Knight));
                                }
                                else {
                                    moves.Add(new Move(p.tile, t));
                                }
                            }
                            else {
                                moves.Add(new Move(p.tile, t));
                            }
                        }
                    }
                    break;
                // Mirrors the Black case, using value index 0, the black king's surroundings, pawn
                // bonus index y - 1 and promotion on y = 7.
                case PieceColor.White:
                    tilesMe = new Dictionary<Point2D, int>();
                    foreach (Tile t in bKing.tile.neibhours.Values) {
                        if (t != null) tilesMe.Add(t.pos, tileValues[t.pos][0]);
                    }
                    foreach (Piece p in whitePieces) {
                        List<Tile> tiles = p.getAccesibleTiles(this);
                        p.enginePrice[0] = 0;
                        foreach (Tile t in tiles) {
                            p.enginePrice[0] += tileValues[t.pos][0];
                            if (tilesMe.ContainsKey(t.pos)) {
                                p.enginePrice[0] += tilesMe[t.pos];
                            }
                        }
                        p.enginePrice[0] += 2 * tileValues[p.tile.pos][0];
                        p.enginePrice[3] = tiles.Count;
                        foreach (Tile t in tiles) {
                            if (p.type == PieceType.pawn) {
                                p.enginePrice[0] += pawnPosValues[p.tile.pos.y - 1];
                                if (t.pos.y == 7) {
                                    moves.Add(new Move(p.tile, t, PieceType.Queen));
                                    moves.Add(new Move(p.tile, t, PieceType.Rook));
                                    moves.Add(new Move(p.tile, t, PieceType.Bishop));
                                    moves.Add(new Move(p.tile, t, PieceType.Knight));
                                }
                                else {
                                    moves.Add(new Move(p.tile, t));
                                }
                            }
                            else {
                                moves.Add(new Move(p.tile, t));
                            }
                        }
                    }
                    break;
            }
            return moves;
        }

        /// <summary>
        /// Metoda pro získání povolených tahů ze třídy Rules, které jsou daného pravidlové sady
        /// </summary>
        public List<Move> getPossibleMoves() {
            // Delegates to the rule set, passing this position.
            return rules.getPossibleMoves(this);
        }
    }

}
