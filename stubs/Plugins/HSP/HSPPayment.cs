// Stand-in for the LINE platform SDK: in-app purchase. It answers unpaid (a refused purchase) unless a test has set HSPStandIn.Paid.
public class HSPPayment
{
    public interface HSPPurchaseCB { void OnPurchase(HSPResult result); }

    public static void Purchase(string productId, HSPPurchaseCB callback)
    {
        HSPStandIn.Reply(() =>
        {
            int code = HSPStandIn.SignedIn == null ? HSPStandIn.AuthRequired : HSPStandIn.Paid ? HSPStandIn.OK : HSPStandIn.IapFailed;
            callback.OnPurchase(new HSPResult(code));
        });
    }
}
