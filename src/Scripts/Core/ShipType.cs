// The ships, numbered 1 to 10 as the game counts them.
public enum ShipType
{
    NoThing,
    Ship1,
    Ship2,
    Ship3,
    Ship4,
    Ship5,
    Ship6,
    Ship7,
    Ship8,
    Ship9,
    Ship10
}
