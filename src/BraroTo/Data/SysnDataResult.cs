/*
 * The shape of a sync result callback: the data, and whether it failed.
 */
namespace BraroTo.Data
{
    public delegate void SysnDataResult(SyncData data, bool error);
}
