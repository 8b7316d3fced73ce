/// <summary>
/// What the game shows at an ad chance; InAppShow shares InappPopup's value.
/// </summary>
public enum AdShowAction
{
    Nothing,
    AdmobShow,
    InappPopup,
    InAppShow = InappPopup,
    InApp_Skip
}
