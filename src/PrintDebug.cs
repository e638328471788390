using System.Text;

/// <summary>
/// Builds one debug line of "name : value" pairs.
/// </summary>
public class PrintDebug
{
    private readonly StringBuilder builder = new StringBuilder();

    public void Add(string name, object value)
    {
        if (builder.Length > 0) builder.Append(", ");
        builder.Append(name).Append(" : ").Append(value);
    }

    public string GetString()
    {
        return builder.ToString();
    }
}
