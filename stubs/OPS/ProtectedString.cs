// Stand-in for OPS's ProtectedString: holds its text masked with a random key and returns it unmasked.
using System;
using System.Linq;

[Serializable]
public class ProtectedString
{
	int secret = SecretRandom.Next();
	char[] masked;

	public ProtectedString(params string[] lines)
	{
		Value = string.Join("\n", lines);
	}

	public string Value
	{
		get => new string(masked.Select(c => (char)(c ^ secret)).ToArray());
		set => masked = value.Select(c => (char)(c ^ secret)).ToArray();
	}
}
