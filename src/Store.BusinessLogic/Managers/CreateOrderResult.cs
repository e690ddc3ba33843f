/*
 * Two named outcomes for an order-creation attempt; nothing shown here uses them yet.
 */
namespace Store.BusinessLogic.Managers {
    public enum CreateOrderResult {
        Success,
        ExceedsStock
    }
}
