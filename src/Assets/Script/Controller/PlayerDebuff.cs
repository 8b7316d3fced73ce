// What an enemy's attack can do to the player's ship for a while; the effect prefabs are "MG/Debuffs/{name}".
public enum PlayerDebuff
{
    Disoriented,
    Jammed
}
