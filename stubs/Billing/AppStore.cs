// Stand-in for the app store's billing service (not the service): it answers every purchase as not paid.
using System;

namespace Billing
{
    /// <summary>The store that IAPManager buys from.</summary>
    public interface IStore
    {
        /// <summary>Buys the product, then tells whether it was paid.</summary>
        void Purchase(string productId, Action<bool> paid);
    }

    public class AppStore : IStore
    {
        public void Purchase(string productId, Action<bool> paid)
        {
            Console.WriteLine("store: " + productId + " not paid");
            paid(false);
        }
    }
}
