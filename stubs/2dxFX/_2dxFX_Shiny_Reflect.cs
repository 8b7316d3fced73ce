// Stand-in for 2DxFX's Shiny Reflect sprite effect: no renderer here, so it is a component the game turns on and off.
using UnityEngine;

public class _2dxFX_Shiny_Reflect : MonoBehaviour { }
