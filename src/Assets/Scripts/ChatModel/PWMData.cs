/*
 * Bet, bet type, combat, level and room code exchanged as JSON inside chat messages, such as
 * ChatHandler's CancelPWM command; the filled constructor draws a new random 5-character room code
 * on each call.
 */
using UnityEngine;
using JsonFx.Json;

public class PWMData
{
	public int bet;
    public BetType betType;
	public int combat;
	public int level;
	public string roomCode;

    public PWMData()
    {
    }

    public PWMData(int bet, BetType betType, int level, int combat)
	{
		this.bet = bet;
		this.betType = betType;
		this.level = level;
        this.combat = combat;
        this.roomCode = StringUtils.RandomString(5);
    }

    public static PWMData Parse(string json)
    {
        return JsonReader.Deserialize<PWMData>(json);
    }

    public string ToJson()
    {
        return JsonWriter.Serialize(this);
    }
}
