/// <summary>
/// A purchase record: id, uid, amount, purchase id, scene fields and signature.
/// </summary>
public struct Transaction
{
    public string id; 
    public int uid; 
    public double amount; 
    public string inapp_purchase_id; 
	public string sence; 
	public string trade_sence; 
    public string sign; 
}
