// A Facebook friend's game progress, decoded from the score the friend posted.
public class Friends
{
    public string name;
    public string id;
    public int bestSpaceship;
    public int power;
    public int limit;
    public int level;
    public int highWaveEndless;
    public int combatPower;
    public int score;
}
