using ABIPlugins;

// Boss mode's help: how the difficulties and the crystal drop rates work.
public class UIHelpBoss : SingletonPopup<UIHelpBoss>
{
}
