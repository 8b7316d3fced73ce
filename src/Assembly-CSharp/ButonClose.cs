using UnityEngine;

// The legacy leaderboard's detail panel (child of "Show"): the fields ShowDetailUser fills from a row.
public class ButonClose : MonoBehaviour
{
    public TextMesh name;
    public TextMesh star;
    public TextMesh Endlesss;
    public TextMesh Level;
    public TextMesh limit;
    public TextMesh power;
    public TextMesh Combat;
    public SpriteRenderer avatar;
    public int space;
}
