// The store's in-app purchase call: Purchaser does the buying (Unity IAP sells one product a purchase).
public static class TransactionManager
{
    public static void PurchaseProduct(string productId, int quantity)
    {
        Purchaser.S.BuyProductID(productId);
    }
}
