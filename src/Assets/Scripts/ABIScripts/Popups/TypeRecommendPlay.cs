/// <summary>
/// The modes UIRecommendPlay can suggest; each value's int indexes its picture array.
/// </summary>
public enum TypeRecommendPlay
{
    Multi,
    Clan,
    BossWorld,
    Event,
    Tournament
}
