using UnityEngine;
using Clan;
using UnityEngine.UI;
using TordeFen;

public class PopupTopClan1 : PopupClan
{
}
