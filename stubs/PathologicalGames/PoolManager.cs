// Stand-in for PathologicalGames PoolManager: the named spawn pools, each made on first use.
namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }
}
