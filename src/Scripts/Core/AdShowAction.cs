/// <summary>
/// The outcomes an ad chance can lead to, from nothing to in-app steps.
/// </summary>
public enum AdShowAction
{
    Nothing,
    AdmobShow,
    InappPopup,
    InAppShow,
    InApp_Skip
}
