namespace TargetMatching
{
	internal enum MatchMode
	{
		ByKeyPath = 2,
		ByRemotePath = 1,
		ByName = 0
	}
}
