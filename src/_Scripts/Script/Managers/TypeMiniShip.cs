// The drones, numbered as their PlayerPrefs keys "MiniShip{n}".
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
