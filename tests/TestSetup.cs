using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The progress a player has before a host play or endless command: a star on the level before,
/// which opens the level on the map (on level 7 for endless mode).
/// </summary>
static class Progress
{
    public static string Play(string command)
    {
        int before = command == "endless" ? 7 : int.Parse(command.Substring(5)) - 1;
        if (before > 0 && PlayerDataManager.instance.playerData.levelStar[before - 1] == 0)
        {
            Host.Command("set star " + before + " 1");
        }
        return Host.Command(command);
    }
}
