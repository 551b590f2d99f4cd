using Chess.ChessGame;
using System;
using System.Collections.Generic;
using Chess.Board;
using Chess.Pieces;

namespace Chess.Engines
{
	/// <summary>
	/// Niezbyt zaawansowany silnik szachowy.
	/// </summary>
	class RookieEngine:Engine
	{
		/// <summary>
		/// Endgame patterns that switch eval to the king-driving score. KpxK is never assigned.
		/// </summary>
		private enum Situation { Usual, KRxK, KQxK, KBBxK, KpxK }

		static Random r = new Random();
		Situation currentSituation = Situation.Usual;
		/// <summary>
		/// Archiwizowane rozwi¹zania.
		/// </summary>
		Archive archive = new Archive();
		
		/// <summary>
		/// Na którym kolorze w sumie gra.
		/// </summary>
		PieceColor myColor;
		public int depth;
		public int depthBonus = 4;
		/// <summary>
		/// Uproszczona pozycja silnika.
		/// </summary>
		EnginePosition pos;
		public RookieEngine(string name,int depth)
		{
			this.engine = "RookieEngine";
			this.depth = depth;
			this.name = name + " - RookieEngine, depth: " + depth;
			this.rating = 500;
			this.pos = new EnginePosition(initPosition);
			this.valuedMoves = new List<ValuedMove>();
		}

		/// <summary>
		/// Wykonuje ruch w oparciu o algorytm wyszukiwania.
		/// </summary>
		public override void enemyMoved(Move enemysMove)
		{		
			pos.playMove(enemysMove);
			List<Move> possibleMoves = pos.getPossibleMoves();
			valuedMoves.Clear();
			//wybierz najlepsze zagranie maksymalizuj¹cego
			//poziom pocz¹tkowy i pierwsza ocena ruchów - czyli œcie¿ka to ruch

			//t¹ sam¹ g³êbokoœæ silnika ustawia w kolejnym
			//rekurencyjnym wywo³aniu
			ValuedMove choice = null;
			// Below 9 pieces the search depth is recalculated. For example, 6 pieces gives (14 -
			// 6) / 2 = 4. A recognised mating pattern fixes the depth at 5.
			if (isEndgame(pos)) adjustDepth(pos);
			do
			{
				if (myColor == PieceColor.White)
				{
					choice = ABSearchMax(depth, depthBonus, pos, possibleMoves, -30000, 30000);
				}
				else
				{
					choice = ABSearchMin(depth, depthBonus, pos, possibleMoves, -30000, 30000);
				}
			} while (!controler.accept(choice.move));
			value = choice.value;
			pos.playMove(choice.move);
			
		}

		private void adjustDepth(EnginePosition pos)
		{
			// Fewer pieces mean a deeper search. The depth is also written to the field that
			// ABSearch compares against when filling valuedMoves.
			depth = (14 - pos.getWhitePieces().Count - pos.getBlackPieces().Count)/2;
			
			if (currentSituation != Situation.Usual) depth = 5;
		}

		private bool isEndgame(EnginePosition pos)
		{
			if ((pos.getWhitePieces().Count + pos.getBlackPieces().Count) == 3)
			{
				if (
					(pos.getWhitePieces().Count == 2 && pos.getWhitePieces()[1].type == PieceType.Rook)
					||
					(pos.getBlackPieces().Count == 2 && pos.getBlackPieces()[1].type == PieceType.Rook)
					)
				{
					currentSituation = Situation.KRxK;
				}

				if (
					(pos.getWhitePieces().Count == 2 && pos.getWhitePieces()[1].type == PieceType.Queen)
					||
					(pos.getBlackPieces().Count == 2 && pos.getBlackPieces()[1].type == PieceType.Queen)
					)
				{
					currentSituation = Situation.KQxK;
				}
			}

			if ((pos.getWhitePieces().Count + pos.getBlackPieces().Count) == 4)
			{
				if (
					(pos.getWhitePieces().Count == 3 
					&& pos.getWhitePieces()[1].type == PieceType.Bishop 
					&& pos.getWhitePieces()[2].type == PieceType.Bishop)
					||
					(pos.getBlackPieces().Count == 3 
					&& pos.getBlackPieces()[1].type == PieceType.Bishop 
					&& pos.getBlackPieces()[2].type == PieceType.Bishop)
					)
				{
					currentSituation = Situation.KBBxK;
				}
			}

			// currentSituation is never reset here, so once a pattern is seen it stays set for the
			// rest of the game.
			return (pos.getWhitePieces().Count + pos.getBlackPieces().Count) < 9;
			
		}

		private ValuedMove ABSearchMax(int maxDepth, int depthBonus, EnginePosition pos, List<Move> moves, int alpha, int beta)
		{
			// The start value is below any score, so the first move always replaces it.
			ValuedMove bestMove = new ValuedMove(null,-100000);
			foreach (var move in moves)
			{
				Piece killed = move.to.piece;
				pos.playMove(move);
				
				string FEN = pos.getFEN();
				
				List<Move> possibleMoves = pos.getPossibleMoves();
				int value;
				if (possibleMoves.Count == 0)
				{
					if (pos.isCheck(pos.toMove))
					{
						//mat dla tego co próbowa³
						if (pos.toMove == PieceColor.White)
							value = -20000 - (maxDepth - depth);
						else value = 20000 + (maxDepth - depth);
					}
					else
					{
						//pat
						value = 0;
					}
				}
				else if(maxDepth>1){
					if (archive.contains(FEN, maxDepth-1) )
					{
						value = archive.getValue(FEN);
					}
					else
					{
						value = ABSearchMin(maxDepth - 1, depthBonus, pos, possibleMoves, alpha, beta).value;

						//dopisz do archiwum wartoœæ
						// Only a value inside the window is exact; one cut off by pruning is a bound.
						if (alpha <= value && value <= beta) archive.add(FEN, value, maxDepth-1);
					}

				}
				else
				{ // jeœli maxDepth = 1, tzn te¿ wykonujemy ocenê pozycji
					// A capture, or Black in check after this move, at the horizon earns extra
					// plies from depthBonus, so the search does not stop in the middle of an
					// exchange.
					if (killed != null || pos.isCheck(PieceColor.Black))
					{
						//znaczy ¿e jest bicie lub szach, wiêc
						//za³¹cz pog³êbienie, chyba ¿e nie mo¿na go ju¿ nam zaoferowaæ
						if (depthBonus > 0)
						{
							// maxDepth is not lowered here, so the extension lasts until
							// depthBonus reaches 0.
							value = ABSearchMin(maxDepth, depthBonus - 1, pos, possibleMoves, alpha, beta).value;

							if (alpha <= value && value <= beta) archive.add(FEN, value, maxDepth);
							
						}
						else if (archive.contains(FEN, 0))
						{
							value = archive.getValue(FEN);
						}
						else
						{
							value = eval(pos, possibleMoves);
							
							archive.add(FEN, value, 0);
						}
						
					}
					else
					{

						if (archive.contains(FEN, 0))
						{
							value = archive.getValue(FEN);
						}
						else
						{
							value = eval(pos, possibleMoves);

							archive.add(FEN, value, 0);
						}
					}
					
				}

				
				//tutaj robie dodawanie do listy
				if (maxDepth ==depth)
				{
					valuedMoves.Add(new ValuedMove(move,value));
				}

				// Equal values replace the best move with a 50% chance, which makes play vary
				// between games.
				if (value > bestMove.value || (value == bestMove.value && r.Next(10) < 5))
				{
					bestMove.move = move;
					bestMove.value = value;
				}

				//cofnij wykonany ruch
				pos.takeBack(move,killed);
				//pruning
				if (bestMove.value > beta)
				{
					break;
				}
				else if (alpha <=bestMove.value)
				{
					// A cutoff happens only when the best value is strictly above beta; otherwise
					// alpha is raised to the best value found so far.
					alpha = bestMove.value;
				}
			}
			//oceñ najlepsze rozwi¹zanie szukanie w ga³¹zi z tego wêz³a
			return bestMove;
			
		}


		private ValuedMove ABSearchMin(int maxDepth, int depthBonus, EnginePosition pos, List<Move> moves, int alpha, int beta)
		{
			ValuedMove bestMove = new ValuedMove(null,100000);
			foreach (var move in moves)
			{
				Piece killed = move.to.piece;
				
				pos.playMove(move);

				
				string FEN = pos.getFEN();
			
				List<Move> possibleMoves = pos.getPossibleMoves();
				int value;
				if (possibleMoves.Count == 0)
				{
					if (pos.isCheck(pos.toMove))
					{
						//mat dla czarnego - lub jego gdy mialby mozliwosci na ratunek, ktore za³atwiono wyzej
						if (pos.toMove == PieceColor.White)
							value = -20000 - (maxDepth - depth);
						else value = 20000 + (maxDepth - depth);
					}
					else
					{
						//pat
						value = 0;
					}
				}
				else if(maxDepth > 1) {
					if (archive.contains(FEN, maxDepth-1))
					{
						value = archive.getValue(FEN);
					}
					else
					{
						//W przeciwnym wypadku zamaksymalizuj po ruchach przeciwnika
						value = ABSearchMax(maxDepth - 1, depthBonus, pos, possibleMoves, alpha, beta).value;

						//dodaj znalezione rozwi¹zanie do archiwum
						if (alpha <= value && value <= beta) archive.add(FEN, value, maxDepth - 1);
					}
				}
				else
				{ // jeœli maxDepth = 1, tzn te¿ wykonujemy ocenê pozycji
					// This mirrors the max side: the horizon is extended after a capture or when
					// White is in check.
					if (killed != null || pos.isCheck(PieceColor.White))
					{
						//znaczy ¿e jest bicie lub szach, wiêc
						//za³¹cz pog³êbienie, chyba ¿e nie mo¿na go ju¿ nam zaoferowaæ
						if (depthBonus > 0)
						{
							value = ABSearchMax(maxDepth, depthBonus - 1, pos, possibleMoves, alpha, beta).value;
							if (alpha <= value && value <= beta) archive.add(FEN, value, maxDepth);
							
						}
						else if (archive.contains(FEN, 0))
						{
							value = archive.getValue(FEN);
						}
						else
						{
							value = eval(pos, possibleMoves);
							
							archive.add(FEN, value, 0);
						}
						
					}
					else
					{
						//dokonaj oceny pozycji
						if (archive.contains(FEN, 0))
						{
							value = archive.getValue(FEN);
						}
						else
						{
							value = eval(pos, possibleMoves);
							
							archive.add(FEN, value, 0);
						}
					}
				}
				
				
				//aktualizacja wartoœci siê mog³a zmienic, wiêc zaktualizuj ocenê
				if (maxDepth ==depth)
				{
					valuedMoves.Add(new ValuedMove(move,value));
				}

				// Ties at the min node are also broken at random.
				if (value < bestMove.value || (value == bestMove.value && r.Next(10) < 5))
				{
					bestMove.move = move;
					bestMove.value = value;
				}
				//Usuniêcie wczeœniej wykonanego ruch
				pos.takeBack(move,killed);
				
				//prunings
				if (bestMove.value < alpha)
				{
					break;
				}
				else if (bestMove.value <= beta)
				{
					beta = bestMove.value;
				}
			}
			//oceñ najlepsze rozwi¹zanie
			return bestMove;
		}


		/// <summary>
		/// Ocenia pozycjê w skróconej wersji.
		/// </summary>
		private int eval(EnginePosition pos, List<Move> possibleMoves)
		{
			//dokonaj szybkiej oceny pozycji
			if (possibleMoves.Count == 0)
			{
				if (pos.isCheck(pos.toMove))
				{
					if (pos.toMove == PieceColor.White)
						return -20000 + depth;
					else return 20000 - depth;
				}
				return 0;
			}

			switch (currentSituation)
			{
				case (Situation.Usual):
					return pos.getPrice(1);
				case (Situation.KRxK):
				case (Situation.KQxK):
				case (Situation.KBBxK):
					// Only the two kings are left, so the position is scored as a draw.
					if (pos.getWhitePieces().Count + pos.getBlackPieces().Count == 2)
					{
						return 0;
					}
					Boolean whiteIsStronger = (pos.getWhitePieces().Count > 1);
					
					// The engine is the side without the extra material, so it uses the plain
					// material score and does not drive the kings.
					if ((whiteIsStronger && myColor == PieceColor.Black) || (!whiteIsStronger && myColor == PieceColor.White))
					{
						return pos.getPrice(1);
					}
					//³apanie istotnych informacji o sytuacji
					Point2D pA = (whiteIsStronger) ? pos.getWhitePieces()[0].tile.pos : pos.getBlackPieces()[0].tile.pos,
							pB = (whiteIsStronger) ? pos.getWhitePieces()[1].tile.pos : pos.getBlackPieces()[1].tile.pos,
							pC = (whiteIsStronger) ? pos.getBlackPieces()[0].tile.pos : pos.getWhitePieces()[0].tile.pos;

					//obliczanie wartoœci pola
					int V1 = 2 * Math.Min(Math.Min(pC.x, 7 - pC.x), Math.Min(pC.y, 7 - pC.y)) + Math.Max(Math.Min(pC.x, 7 - pC.x), Math.Min(pC.y, 7 - pC.y));

					//obliczanie oddalenia bierki od króla przeciwnego
					int V2 = Math.Abs(pC.x - pA.x) + Math.Abs(pC.y - pA.y);

					//cel w funkcji oceny pozycji - ruch w kierunku pasywnego króla
					int EC = V1 * 3 + V2;

					if (pos.materialSum > 0)
					{
						return pos.materialSum - EC - depth;
					}
					else
					{
						return pos.materialSum + EC + depth;
					}
				default:
					return 0;
			}
		}

		/// <summary>
		/// Szukamy najlepszego rozwi¹zania - bia³y gracz zaczyna.
		/// </summary>
		public override void start()
		{
			myColor = PieceColor.White;
			List<Move> possibleMoves = pos.getPossibleMoves();
			Move choice = null;
			while (true)
			{
				// The opening move uses a fixed depth of 2 with 2 bonus plies, whatever depth the
				// engine was built with.
				choice = ABSearchMax(2, 2, pos, possibleMoves, -30000, 30000).move;
				if (controler.accept(choice))
				{
					break;
				}
			}
			pos.playMove(choice);
		}

		public override void setInitialPosition(Rules rules)
		{
			base.setInitialPosition(rules);
			// The engine position is rebuilt from the new starting rules; the one made in the
			// constructor is replaced.
			pos = new EnginePosition(initPosition);
		}
	}
}
