using UnityEngine;

// Room codes for 1vs1 rooms made with a code: a random number whose last digit tells the bet, so that the one
// who joins by the code bets the same.
public static class RoomCodeFactory
{
    // The bets of the create-room popup: gold, then crystals.
    static readonly int[] bets = { 1000, 3000, 10000, 20000, 4, 7 };

    public static int CoinToRoomCode(int coin)
    {
        int index = System.Array.IndexOf(bets, coin);
        return Random.Range(10000, 100000) * 10 + (index < 0 ? 0 : index);
    }

    public static int RoomCodeToCoin(int roomCode)
    {
        return bets[Mathf.Abs(roomCode) % 10 % bets.Length];
    }

    public static BetType RoomCodeToBetType(int roomCode)
    {
        return Mathf.Abs(roomCode) % 10 % bets.Length >= 4 ? BetType.Crystal : BetType.Gold;
    }
}
