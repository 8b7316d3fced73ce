// The boosters that UICustomItem recommends, in the order of its price and animator lists; the name is also
// the PlayerPrefs key "IsUsed" + name.
public enum RecommentItem
{
    ItemBullet,
    ItemSuper,
    ItemHeath,
    ItemBomb,
    ItemShield,
    ItemSpaceShip
}
