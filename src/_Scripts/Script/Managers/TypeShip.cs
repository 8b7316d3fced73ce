// The ships as the player's controller counts them (PlayerController.typeBull, saved as "SaveTypeShip"): 0 to 9.
public enum TypeShip
{
    Ship0,
    Ship1,
    Ship2,
    Ship3,
    Ship4,
    Ship5,
    Ship6,
    Ship7,
    Ship8,
    Ship9
}
