// The money that ran short: which one, and how much is missing.
public class Resource
{
    public bool isCash;
    public int amount;
}
