/*
 * PopupClan subclass that adds no members and behaves exactly as its base.
 */
using UnityEngine;
using Clan;
using UnityEngine.UI;
using ABIPlugins;

public class PopupTopClan1 : PopupClan
{
}
