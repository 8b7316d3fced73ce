// Stand-in for Unity IAP receipt validation (UnityEngine.Purchasing.Security) and the generated GooglePlayTangle /
// AppleTangle key files: no store key is held, so every receipt is refused.
using System;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception { public IAPSecurityException(string message) : base(message) { } }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }
        public IPurchaseReceipt[] Validate(string unityIAPReceipt) =>
            throw new IAPSecurityException("Receipt refused: no store signing key is available to validate it");
    }

    public static class GooglePlayTangle { public static byte[] Data() => new byte[0]; }
    public static class AppleTangle { public static byte[] Data() => new byte[0]; }
}
