// The game's own enums, reached as Enum.X.
public class Enum
{
    // The tabs of the shop (DialogInapp.Show's index).
    public enum Tab
    {
        Gold = 0
    }
}
