// Stand-in for OPS's SecretRandom: random numbers from the system's cryptographic generator.
using System.Security.Cryptography;

public static class SecretRandom
{
	public static int Next() => RandomNumberGenerator.GetInt32(int.MaxValue);
}
