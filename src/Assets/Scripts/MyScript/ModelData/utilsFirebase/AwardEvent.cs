/*
 * Holder of two integer amounts, set directly or through the constructor.
 */
using UnityEngine;

public class AwardEvent
{
    public int Gold;
    public int Crytals;

    public AwardEvent()
    {

    }

    public AwardEvent(int Gold, int Crytals)
    {
        this.Gold = Gold;
        this.Crytals = Crytals;
    }
}
