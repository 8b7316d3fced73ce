// The hub's requests of the time-limited event: info, score, top list and awards.
public partial class DungRequestBehaviour
{
    public static GetInforEvent mGetInforEvent;
    public static GetAwardEvent mGetAwardEvent;
    public static PushEvent mPushEvent;
    public static GetTopEvent mGetTopEvent;
    public static ClamAwardEvent clamAwardEvent;

    /// <summary>
    /// Called from the hub's Awake, so these static fields are null until that Awake has run. Each
    /// component is added to the hub's own object.
    /// </summary>
    partial void AddEventRequests()
    {
        mGetInforEvent = gameObject.AddComponent<GetInforEvent>();
        mGetAwardEvent = gameObject.AddComponent<GetAwardEvent>();
        mPushEvent = gameObject.AddComponent<PushEvent>();
        mGetTopEvent = gameObject.AddComponent<GetTopEvent>();
        clamAwardEvent = gameObject.AddComponent<ClamAwardEvent>();
    }
}
