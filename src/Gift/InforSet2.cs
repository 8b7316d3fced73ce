using System;
using UnityEngine;

// A second-set award: its two pictures, its name, and the pref it sets to its index.
[Serializable]
public class InforSet2
{
    public Sprite _sprite_boder;
    public Sprite _sprite_Ìnor;
    public string name;
    public string nameindex;
    public int index;
}
