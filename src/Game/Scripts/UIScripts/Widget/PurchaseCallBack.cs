// The answer InAppManager gives the buyer: paid or not, and the VIP points the purchase brought.
public class PurchaseCallBack
{
    public bool success;
    /// <summary>
    /// 0 unless the purchase sets it.
    /// </summary>
    public int vipPoint;
}
