/// <summary>
/// Remote config key names; the first eight pair a spend_users value with its not_spend_users
/// counterpart.
/// </summary>
public enum RemoteConfigKey
{
    spend_users_show_ads_handler,
    not_spend_users_show_ads_handler,
    spend_users_get_crystal_percent,
    not_spend_users_get_crystal_percent,
    spend_users_get_crystal_downrate,
    not_spend_users_get_crystal_downrate,
    spend_users_gold_index,
    not_spend_users_gold_index,
    admob_mediation_show_percentage
}
