// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security). It refuses every
// receipt (IAPSecurityException) unless a test set UnityPurchasing.AnswerPaid and the receipt is
// one that the stand-in store issued for a purchase.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine.Purchasing.Security
{
    public enum GooglePurchaseState { Purchased, Cancelled, Refunded }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public string productID { get; internal set; }
        public DateTime purchaseDate { get; internal set; }
        public string transactionID { get; internal set; }
        public GooglePurchaseState purchaseState { get; internal set; }
    }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException() { }
        public IAPSecurityException(string message) : base(message) { }
    }

    public class CrossPlatformValidator
    {
        /// <summary>
        /// The keys and the bundle id are ignored, and no signature is checked as Unity IAP does; a
        /// receipt passes only when AnswerPaid is set and Receipts issued it for the same product.
        /// </summary>
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            GooglePlayReceipt receipt = UnityPurchasing.AnswerPaid ? Receipts.Find(unityIAPReceipt) : null;
            if (receipt == null)
            {
                throw new IAPSecurityException("receipt refused");
            }
            return new IPurchaseReceipt[] { receipt };
        }
    }

    /// <summary>The receipts the stand-in store issued, by transaction.</summary>
    static class Receipts
    {
        static readonly Dictionary<string, GooglePlayReceipt> issued = new Dictionary<string, GooglePlayReceipt>();

        internal static string Issue(string productId, string transactionId)
        {
            lock (issued) issued[transactionId] = new GooglePlayReceipt { productID = productId, transactionID = transactionId, purchaseDate = DateTime.UtcNow, purchaseState = GooglePurchaseState.Purchased };
            return JsonSerializer.Serialize(new Dictionary<string, string> { { "Store", GooglePlay.Name }, { "TransactionID", transactionId }, { "Payload", productId } });
        }

        internal static GooglePlayReceipt Find(string receipt)
        {
            try
            {
                var fields = JsonSerializer.Deserialize<Dictionary<string, string>>(receipt ?? "");
                lock (issued)
                {
                    return fields != null && fields.TryGetValue("TransactionID", out string id) && issued.TryGetValue(id, out GooglePlayReceipt r) && r.productID == fields["Payload"] ? r : null;
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
