// The two chests of the chest tab.
public enum TypeChest
{
    NormalChest,
    EpicChest
}
