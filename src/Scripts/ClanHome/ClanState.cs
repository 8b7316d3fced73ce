// The tab ClanHome shows; listObjectMain and listBtnMain hold the tabs in this order from MyClan.
public enum ClanState
{
    None,
    MyClan,
    Search,
    Clans
}
