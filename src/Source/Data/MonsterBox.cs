/*
 * Declares a monster box keyed by int, with a nested Instance type and add and remove methods.
 */
using System.Collections.Generic;

namespace app.data
{
	public class MonsterBox
	{
		public class Instance
		{
		}

		Dictionary<int, Instance> _ = new Dictionary<int, Instance>();
		
		public void add(Instance instance)
		{
		}
		public void remove(Instance instance)
		{
		}
	}
}
