using System;
using UnityEngine;

// A ship's pictures: its default look and its three skins.
[Serializable]
public class SkinSpaceShip
{
    public Sprite defaultSkin;
    public Sprite Skin1;
    public Sprite Skin2;
    public Sprite Skin3;
}
