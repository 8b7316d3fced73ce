// The popup that invites Facebook friends to the game (opened from the services menu once logged in).
public class UiInviteFr : ABIPlugins.SingletonPopup<UiInviteFr>
{
}
