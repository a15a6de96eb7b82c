using System;

namespace ElvoRio
{
	/// <summary>
	/// A secret value (a key or an IV). The bytes are copied in and out, so a caller that changes
	/// its array changes neither this value nor another caller's copy.
	/// </summary>
	public sealed class BFSecureValue
	{
		private readonly byte[] Value;

		public BFSecureValue(byte[] value)
		{
			Value = (byte[])(value ?? throw new ArgumentNullException(nameof(value))).Clone();
		}

		public byte[] ValueAsBytes => (byte[])Value.Clone();
	}
}
