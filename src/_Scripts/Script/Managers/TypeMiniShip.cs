// The drones, numbered 1 to 7 as ItemManager keeps them ("MiniShip" + n).
public enum TypeMiniShip
{
    MiniBull1 = 1,
    MiniBull2,
    MiniBull3,
    MiniBull4,
    MiniBull5,
    MiniBull6,
    MiniBull7
}
