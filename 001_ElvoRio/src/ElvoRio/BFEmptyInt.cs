/*
 * Shifts integers by a fixed private offset so that a stored value can be recognised in its
 * shifted form and later restored. The Make methods add the offset and the Read methods subtract
 * it, so values must pass through both in pairs. The zero helpers return the shifted form of zero,
 * which IsEmptyIntZero recognises.
 */
using System.Drawing;

namespace ElvoRio
{
	public static class BFEmptyInt
	{
		// Make sure this is not the same as the ACTUAL value
		private const int EmptyIntPRIVATE = 987654;

		public static int MakeEmptyInt(int value)
		{
			return value + EmptyIntPRIVATE;
		}

		public static int ReadEmptyInt(int value)
		{
			return value - EmptyIntPRIVATE;
		}

		public static long MakeEmptyLong(long value)
		{
			return value + EmptyIntPRIVATE;
		}

		public static long ReadEmptyLong(long value)
		{
			return value - EmptyIntPRIVATE;
		}

		public static int MakeEmptyIntZero()
		{
			return EmptyIntPRIVATE;
		}

		public static Point MakeEmptyPointZero()
		{
			return new Point(MakeEmptyIntZero(), MakeEmptyIntZero());
		}

		public static bool IsEmptyIntZero(long value)
		{
			// The negated offset also counts as a shifted zero, so
			// IsEmptyIntZero(-MakeEmptyIntZero()) is true as well.
			if (value == EmptyIntPRIVATE || value == -EmptyIntPRIVATE)
			{
				return true;
			}

			return false;
		}
	}
}
