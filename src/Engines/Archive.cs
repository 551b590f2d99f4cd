using System; 
using System.Collections.Generic;

namespace Chess.Engines
{
	/// <summary>
	/// To archiwum przygotowane dla silnika RookieEngine.
	/// Przechowuje rozwi¹zania cz¹stkowe.
	/// </summary>
	class Archive
	{
		int sucessfull = 0;
		int sum=0;
		
		/// <summary>
		/// Key is the FEN; value[0] is the depth the score is good for and value[1] is the score.
		/// </summary>
		Dictionary<String, int[]> visited = new Dictionary<String, int[]>();

		/// <summary>
		/// Powiadamia o znalezieniu informacji cz¹stkowych o danym rozwi¹zaniu.
		/// </summary>
		/// <param name="FEN">Kod fenowy szukanej pozycji.</param>
		/// <param name="depth">g³êbokoœæ, która nas interesuje</param>
		/// <returns>Prawda gdy rozwi¹zanie jest ju¿ rozwi¹zane cz¹stkowo.</returns>
		public bool contains(String FEN, int depth)
		{
			//czy mamy ju¿ to rozwi¹zanie zbuforowane - w pozycji FEN
			//przysz³o³ci i w tej g³êbokoœci? 
			sum++;
			// A hit needs the stored depth to be at least the depth asked for; shallower entries
			// count as misses.
			return (visited.ContainsKey(FEN) 
				&& visited[FEN][0]>= depth);
		}

		// zwraca wartoœæ
		public int getValue(String FEN)
		{
			sucessfull++;
			// Only valid after contains returned true for this FEN; otherwise the dictionary
			// lookup throws.
			return visited[FEN][1];
		}


		// dodaje pozycje do archiwum
		public void add(String FEN, int value, int depth)
		{
			//jeœli ¿eœmy ju¿ potomek - aktualizuj
			if (visited.ContainsKey(FEN))
			{
				// Stored depth is depth + 1, and an entry is replaced only by a search at least as
				// deep. For example, stored 3 is replaced by a call with depth 2, since 3 <= 3.
				if (visited[FEN][0] <= depth + 1)
				{

					visited[FEN][0] = depth + 1;
					visited[FEN][1] = value;
				}
			}
			else
			{
				visited.Add(FEN, new int[] { (depth + 1), value});
			}	
		}
	}
}
