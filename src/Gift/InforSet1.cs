using System;
using UnityEngine;

// The gift scene's picture of a first-set item.
[Serializable]
public class InforSet1
{
    public Sprite _sprite;
}
