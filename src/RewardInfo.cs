public class RewardInfo
{
    public string Label;
    public int Rank;
    public int Score;
}
