using System;
using UnityEngine;

// A third-set award: its picture, its name, and the pref that owns it.
[Serializable]
public class InforSet3
{
    public Sprite _sprite;
    public string name;
    public string nameindex;
}
