/*
 * The two mobile platforms a device or saved copy can belong to.
 */
namespace BraroTo.Data
{
    public enum DeviceType
    {
        ANDROID,
        IOS
    }
}
