namespace BraroTo.Data
{
    // The reward a top-list rank gives, when the list shows one.
    public class RewardInfo
    {
    }
}
