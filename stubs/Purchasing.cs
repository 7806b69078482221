// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service: every purchase comes back unpaid,
// unless a test's own call has set the store to pay.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine.Purchasing
{
	public enum PurchaseProcessingResult { Complete }

	public enum PurchaseFailureReason { PaymentDeclined }

	public class Product
	{
		public string id;
	}

	public class PurchaseEventArgs { }

	public interface IStoreController
	{
		void InitiatePurchase(string productId);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener) => listener.OnInitialized(new Store { listener = listener });
	}

	class Store : IStoreController
	{
		internal static bool pays;
		internal IStoreListener listener;

		public void InitiatePurchase(string productId)
		{
			if (pays) listener.ProcessPurchase(new PurchaseEventArgs());
			else listener.OnPurchaseFailed(new Product { id = productId }, PurchaseFailureReason.PaymentDeclined);
		}
	}
}
