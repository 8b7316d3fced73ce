// The chests a player opens.
public enum TypeChest
{
    NormalChest,
    EpicChest
}
