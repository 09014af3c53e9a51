namespace StringPairs
{
	internal class StringPair
	{
		internal string First;

		internal string Second;

		internal StringPair(string first, string second)
		{
			this.First = first;
			this.Second = second;
		}
	}
}
