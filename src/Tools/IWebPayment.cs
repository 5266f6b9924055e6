/*
 * Contract for building a payment link from a price given in dollars.
 */
namespace Common.Tools {
    public interface IWebPayment {
        string GenerateLink(double priceInDollars);
    }
}
