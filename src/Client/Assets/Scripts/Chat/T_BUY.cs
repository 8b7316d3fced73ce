// What a player lacks to place a bet, as the shop tab (DialogInapp.Show) that sells it.
public static class T_BUY
{
    public const int BLIND_GOLD = 0;
    public const int BLIND_CRYSTAL = 3;
}
