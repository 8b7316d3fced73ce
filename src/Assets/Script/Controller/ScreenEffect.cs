// Full-screen effects of the debuffs; the prefabs are "MG/ScreenEffect/{name}".
public enum ScreenEffect
{
    Blind,
    Frozen
}
