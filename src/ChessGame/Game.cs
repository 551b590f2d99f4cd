using Chess.Board;
using Chess.Pieces;
using System;
using System.Collections.Generic;
using System.Threading;
using Chess.Engines;
using System.IO;
using Chess.GUI;
using System.Windows.Forms;

namespace Chess.ChessGame
{
	/// <summary>
	/// Zarz¹dza przebiegiem rozgrywki.
	/// </summary>	
	class Game
	{
		/// <summary>
		/// Sygnalizuje czy zosta³a zakoñczona rozgrywka
		/// </summary>
		bool hasEnded;

	
		/// <summary>
		/// Auto-reset event of this game: each player thread signals it once per move, and the game
		/// loop blocks on it before reading the chosen move.
		/// </summary>
		EventWaitHandle waitForPlayer = new AutoResetEvent(false);
		delegate void noParamDelegate ();
		noParamDelegate refreshMethod;
		Label whitesPriceLabel;
		Label blacksPriceLabel;
		ListView whiteValuedMovesView;
		ListView blackValuedMovesView;
		ThreadStart chooseMove;
		Thread playersThread;

		#region "Fields"

		/// <summary>
		/// Zawiera informacje o bie¿¹cym stanie gry
		/// </summary>
		public Position pos;

		/// <summary>
		/// Przechowuje kolejne wykonywane ruchy.
		/// </summary>
		List<Move> moves;
		List<GUI.Drawer> drawers;


		/// <summary>
		/// Bia³y gracz
		/// </summary>
		Player white;
		Player black;

		/// <summary>
		/// Zarz¹dca graczy
		/// </summary>
		Controler controler;

		/// <summary>
		/// Zawiera informacje
		/// </summary>
		GameResult result;

		TimeSpan whiteTimeConsumed;
		TimeSpan blackTimeConsumed;
		DateTime current;
		#endregion


		public void setListViews(ListView whites,ListView blacks)
		{
			whiteValuedMovesView = whites;
			blackValuedMovesView = blacks;
		}

		public void setLabels(Label whites,Label blacks)
		{
			whitesPriceLabel = whites;
			blacksPriceLabel = blacks;
		}

		public void addDrawer(GUI.Drawer d)
		{
			drawers.Add(d);
		}
		public void removeDrawer(GUI.Drawer d)
		{
			drawers.Remove(d);
		}

		public void end()
		{
			hasEnded = true;
			// The player thread is aborted before the event is closed, so that thread cannot
			// signal a handle that has already been disposed.
			playersThread.Abort();

			waitForPlayer.Close();

			// Aborting the calling thread means nothing after end() runs, including the log write
			// at the end of start().
			Thread.CurrentThread.Abort();
		}

		/// <summary>
		/// Tworzy grê.
		/// </summary>
		/// <param name="white">Bia³y gracz.</param>
		#region "Creation"

		public Game(Player white, Player black)
		{
			// Both players' valued-move lists are refreshed through this delegate, marshalled onto
			// the UI thread with BeginInvoke.
			this.refreshMethod+=updateText;
			this.chooseMove = new ThreadStart(chooseNextMove);
			this.white = white;
			this.black = black;
			this.drawers = new List<GUI.Drawer>();
			this.moves = new List<Move>();
			this.pos = new Position(new ChessRules());
			controler = new Controler(waitForPlayer);

			white.setControler(controler);
			black.setControler(controler);
			whiteTimeConsumed = (new TimeSpan(0));
			blackTimeConsumed = (new TimeSpan(0));
		}

		/// <summary>
		/// Tworzy grê z u¿yciem silników szachowych.
		/// </summary>
		/// <param name="white">Silnik bia³ego gracza.</param>
		/// <param name="black">Silnik czarnego gracza.</param>
		public Game(Player white, Player black, ChessRules position)
		{
			this.refreshMethod += updateText;
			this.chooseMove = new ThreadStart(chooseNextMove);
			this.white = white;
			this.black = black;
			this.drawers = new List<GUI.Drawer>();
			this.moves = new List<Move>();
			this.pos = new Position(position);


			controler = new Controler(waitForPlayer);
			// Each player gets its own clone, so the engine's search cannot change the game's
			// position or the other player's.
			white.setInitialPosition(position.Clone());
			black.setInitialPosition(position.Clone());
			white.setControler(controler);
			black.setControler(controler);
			whiteTimeConsumed = (new TimeSpan(0));
			blackTimeConsumed = (new TimeSpan(0));
		}
		#endregion

		#region "Start"
		private void makePlayerStart()
		{
			white.start();
		}

		/// <summary>
		/// Rozpoczyna rozgrywkê
		/// </summary>
		public void start()
		{
			//rozstawienie figur na planszy
			draw();

			//ustawienie dostêpnoœciowych ruchów
			controler.setPossibleMoves(pos.getPossibleMoves());
		
			//u³atwienie przechwytywania granic czasowych
			current = DateTime.Now;
			// White moves first on a worker thread; this thread blocks on the event until the move
			// has been handed to the controller, then until the player has also played it on its
			// own board, before the next player is asked.
			playersThread = new Thread(new ThreadStart(makePlayerStart));
			playersThread.Start();
			waitForPlayer.WaitOne();
			playersThread.Join();
			int depth = 0;
			// The cap of 200 ends a game that never reaches mate or stalemate after 200 moves,
			// counted per side rather than per full move.
			while (!hasEnded && depth < 200 ) {
				
				depth++;
				Move playersMove = null;
				// Busy-waits until the player thread has put a move into the controller buffer.
				do
				{
					//pobierz ruch z bufora, dopóki jest pusty - czekaj
					playersMove = controler.playersMove;
				} while (playersMove==null);

				//czy ruch poprawny ? raczej tak
				if (pos.toMove == PieceColor.White) whiteTimeConsumed += DateTime.Now-current;
				else blackTimeConsumed += DateTime.Now - current;

				moves.Add(playersMove);

				// The ListView is used only to reach the UI thread; the delegate refreshes both
				// lists.
				whiteValuedMovesView.BeginInvoke(refreshMethod,null);

				pos.playMove(playersMove);
				// The board is drawn before the move's outlines, so they stay on top.
				draw();

				//zaznacz ruch dla GUI
				resetSelected();
				setHighlight(playersMove.from);
				setHighlight(playersMove.to);

				//ustal listê dostêpnych ruchów do cieni¹cego
				List<Move> possibleMoves = pos.getPossibleMoves();
				controler.setPossibleMoves(possibleMoves);
				// Called before the next player thread starts, so no move is asked for once mate
				// or stalemate ends the game.
				checkEnd(possibleMoves);
				current = DateTime.Now;
				if (!hasEnded) {
					//weŸ nastêpny ruch i zwróæ go do dalszego trakturu
					playersThread = new Thread(chooseMove);
					playersThread.Start();
					waitForPlayer.WaitOne();
					playersThread.Join();
				}
				
			}
			
			// The record is appended, so every game played adds a new header and move list to the
			// same file.
			writeMoves("log.pgn");
			


		}

		private void writeMoves(String fileName)
		{
			StreamWriter output = new StreamWriter(fileName, true);
			output.WriteLine("[White \"" + white.name + "\"]");
			output.WriteLine("[Black \"" + black.name + "\"]");
			for (int s = 0; s < moves.Count; s++)
			{
				// A move number goes before White's moves only: s = 0 gives "1.", s = 2 gives
				// "2.", s = 4 gives "3.".
				if (s % 2 == 0) output.Write((s + 2) / 2+".");
				output.Write(moves[s].ToString() + " ");
			}
			output.WriteLine();
			output.Flush();
			output.Close();
		}
		private void updateText()
		{
			try {
				List<ValuedMove> moves = white.getValuedMoves();
				if (moves != null)
				{
					// Sorted by descending value; subtraction is safe because scores stay within
					// about ±100000.
					moves.Sort(delegate(ValuedMove x, ValuedMove y)
					{
						return y.value - x.value;
					});

					whiteValuedMovesView.Items.Clear();
					foreach (ValuedMove m in moves)
					{
						whiteValuedMovesView.Items.Add(new ListViewItem(m.ToString()));
					}
				}
				moves = black.getValuedMoves();
				if (moves != null)
				{
					moves.Sort(delegate(ValuedMove x, ValuedMove y)
					{
						return y.value - x.value;
					});

					blackValuedMovesView.Items.Clear();
					foreach (ValuedMove m in moves)
					{
						blackValuedMovesView.Items.Add(new ListViewItem(m.ToString()));
					}
					
				}
			}catch(Exception e){}
			
		}
		#endregion

		#region "GUI Operations"
		//wska¿ pole
		private void setHighlight(Tile tile)
		{
			foreach (var drawer in drawers)
			{
				drawer.setSelected(tile);
			}
		}

		//usuñ wskazanie
		private void resetSelected()
		{
			foreach (var drawer in drawers)
			{
				drawer.resetSelection();
			}
		}

		//narysuj ca³¹ planszê
		private void draw()
		{
			foreach (var drawer in drawers)
			{
				drawer.draw(pos);
			}
		}
		private void chooseNextMove()
		{
			if (pos.toMove == PieceColor.White)
			{
				// By the time this runs the position has already switched sides, so toMove is the
				// player who has to answer.
				white.enemyMoved(moves[moves.Count-1]);
			}
			else
			{
				black.enemyMoved(moves[moves.Count-1]);
			}
			
		}

		private void checkEnd(List<Move> possibleMoves)
		{
			//jesli nie ma juz dostepnych rozwiazañ
			if (possibleMoves.Count == 0)
			{
				//sprawdza czy jest szach - z³apowka oczywiscie
				if (pos.isCheck(pos.toMove))
				{
					// No legal moves while in check means the side to move is mated, so its
					// opponent wins.
					if (pos.toMove == PieceColor.White)
					end(GameResult.BlackWins);
					else end(GameResult.WhiteWins);
				}
				else
				{
					//pat
					end(GameResult.Draw);
				}
			}
		}

		private void end(GameResult gameResult)
		{
			hasEnded = true;
			MessageBox.Show(""+gameResult);
		}	
		#endregion		
	}
}
