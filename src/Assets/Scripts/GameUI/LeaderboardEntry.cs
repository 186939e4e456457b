// One row of a leaderboard; the leaderboard display is not implemented in the game (LeaderboardUIScript).
public class LeaderboardEntry
{
}
