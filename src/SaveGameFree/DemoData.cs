/*
 * Serializable holder of a click count and a name, with a readable ToString for logging.
 */
using System;

namespace SaveGameFree
{
	[Serializable]
	public class DemoData
	{
		public int clickCount;
		public string yourName = "Enter Your Name";
		
		public override string ToString()
		{
			return string.Format ("[DemoData] Click Count: {0}, Your Name: {1}", clickCount, yourName);
		}
	}
}
