// Stand-in for the native store shared with the fitness extension (Miladex.Bfb.SharedStore): the values are kept in memory.
namespace Miladex.Bfb
{
    public static class SharedStore
    {
        public static bool IsActivated { get; set; }
        public static string ClubName { get; set; }
    }
}
