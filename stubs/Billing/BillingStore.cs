// Stand-in for the app store's billing service: it takes a purchase and always answers "not bought".
// Only a test's own call may set answerBought; nothing in the game or the host does.
using System;

namespace Billing
{
    public static class BillingStore
    {
        public static bool answerBought;

        public static void Purchase(string productId, Action<string, bool> onResult)
        {
            Console.WriteLine("[billing] purchase " + productId + (answerBought ? ": bought" : ": not bought"));
            onResult(productId, answerBought);
        }
    }
}
