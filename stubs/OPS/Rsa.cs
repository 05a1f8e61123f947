// Stand-in for OPS.Rsa: decodes nothing, so the game's hidden strings stay hidden.
using System;

namespace OPS.Rsa
{
	public enum ERsaStrength
	{
	}

	public static class Process
	{
		public static byte[] Decrypt(string privateKey, ERsaStrength strength, byte[] data)
		{
			throw new NotSupportedException("OPS.Rsa stand-in: hidden strings are not decoded.");
		}
	}
}
