using Chess.ChessGame;
using System;
using System.Collections.Generic;
using Chess.Board;
using Chess.Pieces;

namespace Chess.Engines
{
	/// <summary>
	/// Jeszcze mniej zaawansowany silnik szachowy.
	/// </summary>
	class DummyEngine:Engine
	{

		static Random r = new Random();
		
		/// <summary>
		/// Na którym kolorze w sumie gra.
		/// </summary>
		PieceColor myColor;
		public int depth;
		public int depthBonus = 2;
		/// <summary>
		/// Eval adds random noise in the range [-randomRate/2, randomRate/2). With 40 that is -20
		/// to 19.
		/// </summary>
		public int randomRate = 40;
		/// <summary>
		/// Uproszczona pozycja silnika.
		/// </summary>
		EnginePosition pos;
		public DummyEngine(string name,int depth)
		{
			this.engine = "DummyEngine";
			this.depth = depth;
			this.name = name + " - DummyEngine, depth: " + depth;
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
			// Depth is recalculated from the piece count. With 8 pieces it becomes 3, which also
			// changes the depth at which valuedMoves is recorded.
			depth = (14 - pos.getWhitePieces().Count - pos.getBlackPieces().Count)/2;
			
		}

		private bool isEndgame(EnginePosition pos)
		{
			return (pos.getWhitePieces().Count + pos.getBlackPieces().Count) < 9;
			
		}

		private ValuedMove ABSearchMax(int maxDepth, int depthBonus, EnginePosition pos, List<Move> moves, int alpha, int beta)
		{
			ValuedMove bestMove = new ValuedMove(null,-100000);
			foreach (var move in moves)
			{
				Piece killed = move.to.piece;
				pos.playMove(move);
				
				
				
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
					
						value = ABSearchMin(maxDepth - 1, depthBonus, pos, possibleMoves, alpha, beta).value;
				}
				else
				{ // jeœli maxDepth = 1, tzn te¿ wykonujemy ocenê pozycji
					// This engine extends the search only after captures, not checks, and has no
					// position cache.
					if (killed != null && depthBonus>0)
					{
						//znaczy ¿e jest bicie, wiêc
						//za³¹cz pog³êbienie, chyba ¿e nie mo¿na go ju¿ nam zaoferowaæ
							value = ABSearchMin(maxDepth, depthBonus - 1, pos, possibleMoves, alpha, beta).value;
							

					}
					else
					{
						
						value = eval(pos, possibleMoves);
					}
					
				}

				
				//tutaj robie dodawanie do listy
				if (maxDepth ==depth)
				{
					valuedMoves.Add(new ValuedMove(move,value));
				}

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
					
						//W przeciwnym wypadku zamaksymalizuj po ruchach przeciwnika
						value = ABSearchMax(maxDepth - 1, depthBonus, pos, possibleMoves, alpha, beta).value;

						
				}
				else
				{ // jeœli maxDepth = 1, tzn te¿ wykonujemy ocenê pozycji
					if (killed != null && depthBonus>0)
					{
						//znaczy ¿e jest bicie, wiêc
						//za³¹cz pog³êbienie, chyba ¿e nie mo¿na go ju¿ nam zaoferowaæ
						
							value = ABSearchMax(maxDepth, depthBonus - 1, pos, possibleMoves, alpha, beta).value;
							
						
					}
					else
					{
						//dokonaj oceny pozycji
						
							value = eval(pos, possibleMoves);
							
						
					}
				}
				
				
				//aktualizacja wartoœci siê mog³a zmienic, wiêc zaktualizuj ocenê
				if (maxDepth ==depth)
				{
					valuedMoves.Add(new ValuedMove(move,value));
				}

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

			// The noise is added on every leaf evaluation, so the same position can get different
			// scores within one search.
			return pos.getPrice(0)+r.Next(randomRate)-(randomRate/2);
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
			pos = new EnginePosition(initPosition);
		}
	}
}
