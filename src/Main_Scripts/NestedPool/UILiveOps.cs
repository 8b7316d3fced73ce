// The live-ops offer popup that the Home event button's second button opens when an offer runs.
public class UILiveOps : ABIPlugins.SingletonPopup<UILiveOps>
{
}
