// A ship by the player's gun index (PlayerController.typeBull, 0-based): Ship9 is the tenth ship.
public enum TypeShip
{
    Ship9 = 9
}
