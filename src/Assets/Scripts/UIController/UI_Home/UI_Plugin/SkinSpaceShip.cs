using System;
using UnityEngine;

// A ship's skins as UIFriendLeaderboard shows them.
[Serializable]
public class SkinSpaceShip
{
    public Sprite defaultSkin;
    public Sprite Skin1;
    public Sprite Skin2;
    public Sprite Skin3;
}
