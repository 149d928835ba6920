/// <summary>
/// Holds a plain int in Value and prints it as that number.
/// </summary>
public class SecureInt
{
	public int Value { get; set; }

	public override string ToString()
	{
		return Value.ToString();
	}
}
