using System.Collections;

/// <summary>
/// Lists the pay items with the store's prices and buys them.
/// </summary>
public class PayItemDialog : DialogBase
{
    public IEnumerator Initialize()
    {
        yield break;
    }
}
