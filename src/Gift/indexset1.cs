// The item and amount shown in one of the gift scene's three first-set slots.
public struct indexset1
{
    public int index;
    public int data;
}
