/// <summary>
/// A diamond pack: attachments[0].number is the diamonds. ios_formattedPrice is filled on the
/// client from the App Store.
/// </summary>
public struct InAppPurchase
{
    public string ios_identifier;
    public float price;
    public string image_url;
    public From[] attachments;
    public string ios_formattedPrice;
}
