/// <summary>
/// A product's price as the store shows it.
/// </summary>
public class ProductMeta
{
    public string priceString;
    public float price;
    public string currencyCode;

    public ProductMeta(string priceString, float price, string currencyCode)
    {
        this.priceString = priceString;
        this.price = price;
        this.currencyCode = currencyCode;
    }
}
