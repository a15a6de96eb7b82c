/*
 * Static utilities for network availability, fitting a size between minimum and maximum bounds,
 * seeding a Random from cryptographic bytes, classifying orientation, and reading machine and
 * domain names. The methods that query the environment catch exceptions, log them through BFLog
 * and return a fallback instead of throwing.
 */
using System;
using System.Drawing;
using System.IO.Compression;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace ElvoRio
{
	public static class BFFunctions
	{
		public static bool IsNetworkAvailable
		{
			get
			{
				try
				{
					return NetworkInterface.GetIsNetworkAvailable();
				}
				catch (Exception ex)
				{
					BFLog.Write(nameof(BFFunctions), "IsNetworkAvailable", ex);
					// If the check itself throws, the network is assumed to be available.
					return true;
				}
			}
		}

		public static Size ScaleSize(Size size, Size min, Size max, int roundingMargin)
		{
			return ScaleSize(size, min, max, roundingMargin, false);
		}

		/// <summary>
		/// The steps run in order: optional scale-up toward max, scale-up to reach min width then
		/// min height, then scale-down to fit max width then max height. Each step keeps the aspect
		/// ratio and rounds through BFMath.RoundInt, and a later step can undo an earlier one.
		/// Example: 400x300 with min 0x0 and max 200x200 scales by 0.5 to 200x150, and the height
		/// already fits. A width or height of zero that reaches a scaling step makes the decimal
		/// division throw DivideByZeroException.
		/// </summary>
		public static Size ScaleSize(Size size, Size min, Size max, int roundingMargin, bool scaleUpIfNeeded)
		{
			if (scaleUpIfNeeded == true)
			{
				if (size.Width < max.Width)
				{
					decimal scale1 = (decimal)max.Width / (decimal)size.Width;

					if (scale1 > decimal.One)
					{
						size.Width = BFMath.RoundInt((decimal)size.Width * scale1);
						size.Height = BFMath.RoundInt((decimal)size.Height * scale1);
					}
				}

				if (size.Height < max.Height)
				{
					decimal scale2 = (decimal)max.Height / (decimal)size.Height;

					if (scale2 > decimal.One)
					{
						size.Width = BFMath.RoundInt((decimal)size.Width * scale2);
						size.Height = BFMath.RoundInt((decimal)size.Height * scale2);
					}
				}
			}

			if (size.Width < min.Width)
			{
				decimal scale = (decimal)min.Width / (decimal)size.Width;

				if (scale > decimal.One)
				{
					size.Width = BFMath.RoundInt((decimal)size.Width * scale);
					size.Height = BFMath.RoundInt((decimal)size.Height * scale);
				}
			}

			if (size.Height < min.Height)
			{
				decimal scale = (decimal)min.Height / (decimal)size.Height;

				if (scale > decimal.One)
				{
					size.Width = BFMath.RoundInt((decimal)size.Width * scale);
					size.Height = BFMath.RoundInt((decimal)size.Height * scale);
				}
			}

			// A max dimension of 0 or less turns off the matching scale-down.
			if (size.Width > max.Width && max.Width > 0)
			{
				decimal scale = (decimal)max.Width / (decimal)size.Width;

				if (scale < decimal.One)
				{
					size.Width = BFMath.RoundInt((decimal)size.Width * scale);
					size.Height = BFMath.RoundInt((decimal)size.Height * scale);
				}
			}

			if (size.Height > max.Height && max.Height > 0)
			{
				decimal scale = (decimal)max.Height / (decimal)size.Height;

				if (scale < decimal.One)
				{
					size.Width = BFMath.RoundInt((decimal)size.Width * scale);
					size.Height = BFMath.RoundInt((decimal)size.Height * scale);
				}
			}

			// After scaling, a dimension within roundingMargin of its max is snapped to it; e.g.
			// 199 with max 200 and margin 2 becomes 200. Only that one side changes, so the aspect
			// ratio can shift slightly.
			if (roundingMargin > 0)
			{
				if (Math.Abs(size.Width - max.Width) <= roundingMargin)
				{
					size.Width = max.Width;
				}

				if (Math.Abs(size.Height - max.Height) <= roundingMargin)
				{
					size.Height = max.Height;
				}
			}

			return size;
		}

		/// <summary>
		/// Seeds System.Random with four cryptographic random bytes read as an Int32, so separate
		/// calls start different sequences instead of depending on the clock.
		/// </summary>
		public static Random GetRandomGenerator()
		{
			byte[] buffer = new byte[4];

			using (RNGCryptoServiceProvider random = new RNGCryptoServiceProvider())
			{
				random.GetBytes(buffer);

				if (buffer[0] == 0 && buffer[1] == 0 && buffer[2] == 0 && buffer[3] == 0)
				{
					BFLog.Write("Buffer is all zeroes.", BFPublicEnums.BFLogModeEnum.Warn, BFPublicEnums.BFLogLevelEnum.L1_Important);

					buffer[0] = 1;
				}

				return new Random(BitConverter.ToInt32(buffer, 0));
			}
		}

		/// <summary>
		/// Equal sides give Square, a wider size gives Landscape and a taller one gives Portrait;
		/// the BFSizeD overload applies the same rule.
		/// </summary>
		public static BFPublicEnums.BFOrientationEnum GetOrientation(Size size)
		{
			if (size.Width == size.Height)
			{
				return BFPublicEnums.BFOrientationEnum.Square;
			}
			else if (size.Width > size.Height)
			{
				return BFPublicEnums.BFOrientationEnum.Landscape;
			}
			else
			{
				return BFPublicEnums.BFOrientationEnum.Portrait;
			}
		}

		public static BFPublicEnums.BFOrientationEnum GetOrientation(BFSizeD size)
		{
			if (size.Width == size.Height)
			{
				return BFPublicEnums.BFOrientationEnum.Square;
			}
			else if (size.Width > size.Height)
			{
				return BFPublicEnums.BFOrientationEnum.Landscape;
			}
			else
			{
				return BFPublicEnums.BFOrientationEnum.Portrait;
			}
		}

		public static string GetMachineName()
		{
			try
			{
				string name = BFConvert.ToStringTrim(Environment.MachineName);

				// An empty or whitespace name is turned into an exception, so it gets the same
				// logged 'Unknown' fallback as a failed lookup.
				if (name.Length == 0)
				{
					throw new Exception("Name is NULL.");
				}

				return name;
			}
			catch (Exception ex)
			{
				BFLog.Write("BFFunctions", "GetMachineName", ex);
				return "Unknown";
			}
		}

		public static void ForceGarbageCollection(string reason)
		{
			try
			{
				BFLog.Write("Reason: " + reason, BFPublicEnums.BFLogModeEnum.Info, BFPublicEnums.BFLogLevelEnum.L1_Important);

				// Collects every generation up to GC.MaxGeneration. The reason is logged first,
				// and any failure is logged instead of thrown.
				GC.Collect(GC.MaxGeneration);
			}
			catch (Exception ex)
			{
				BFLog.Write(ex);
			}
		}

		public static string GetCurrentUserDomainName()
		{
			try
			{
				// An exception while reading the domain name is logged, and an empty string is
				// returned.
				return BFConvert.ToString(Environment.UserDomainName).Trim();
			}
			catch (Exception ex)
			{
				BFLog.Write("BFFunctions", "GetCurrentUserDomainName", ex);
				return "";
			}
		}

		public static BFMasterPageBASE GetMasterPage()
		{
			return null;
		}
	}
}
