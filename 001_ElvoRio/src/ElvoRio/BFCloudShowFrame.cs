/*
 * Describes one display frame of a device configuration: position and size, border, scale,
 * content, browser options and audit fields. Instances come from LoadFromValues or LoadFromCopy,
 * and both go through the protected constructor. That constructor rejects empty IDs and
 * non-positive sizes, and it normalizes border size, border colour, scale and base URL. Setting
 * ContentClientSide also refreshes ContentClientSideMD5. CompareTo orders frames by their display
 * settings and then by that hash. FrameID, DeviceConfigID, AppID_CLIENTONLY, AppName,
 * BaseURLCLIENTONLY, InjectJSCLIENTONLY and the modified fields take no part, so zero means
 * matching settings and content, not the same frame.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Text;
using MessagePack;

namespace ElvoRio
{
	public class BFCloudShowFrame : IComparable<BFCloudShowFrame>
	{
		// Const
		public const int ScaleFactorMinINT = 25;
		public const int ScaleFactorMaxINT = 500;

		public readonly bool IsOverlay;
		public readonly bool LockInput;
		public readonly int BorderSize;
		public readonly bool IsOpeningLinkInDefaultBrowser;
		public readonly bool IsDebugAppCLIENTONLY;

		// VARIABLES Independent
		public readonly Guid FrameID = Guid.Empty;
		public readonly Guid DeviceConfigID = Guid.Empty;
		public int AppID_CLIENTONLY { get; protected set; } = 0;
		public string AppName { get; protected set; } = "Unknown";
		public readonly bool IsEnabled = true;
		public readonly Rectangle BoundsIncludingBorder = Rectangle.Empty;
		public bool LockContentCLIENTONLY { get; protected set; } = false;
		public bool AllowInvalidSSLCLIENTONLY { get; protected set; } = false;
		private string _contentClientSide = "";
		public string ContentClientSide
		{
			get
			{
				return _contentClientSide;
			}
			set
			{
				_contentClientSide = value;

				// A null assignment is stored as an empty string, so the getter never returns null
				// and the hash is always computed on a string.
				if (_contentClientSide == null)
				{
					_contentClientSide = "";
				}

				// Recomputing on each assignment keeps ContentClientSideMD5 in step with the
				// content; CompareTo compares this hash instead of the full text.
				ContentClientSideMD5 = BFHash.GetHashMD5(_contentClientSide, Encoding.UTF8);
			}
		}
		public bool IsContentClientSideURLOnly
		{
			get
			{
				// This is a case-insensitive prefix test; any other text, including an empty
				// string, counts as not being a plain URL.
				return ContentClientSide.StartsWithOrdinalIgnoreCase("about:blank") ||
					ContentClientSide.StartsWithOrdinalIgnoreCase("chrome://") ||
					ContentClientSide.StartsWithOrdinalIgnoreCase("http://") ||
					ContentClientSide.StartsWithOrdinalIgnoreCase("https://");
			}
		}
		public string ContentClientSideMD5 { get; private set; } = "";
		public readonly BFColourHTML BorderColourNOALPHA = BFColourHTML.Black;
		public string BaseURLCLIENTONLY = "";
		public readonly int ScaleFactorINT = 100;
		public BFInterval AutoReloadFullFrameInterval_RELOADSENTIREFRAMENOTAJAX_CLIENTONLY { get; protected set; } = BFInterval.Empty;
		public readonly string UserAgentOverride = "";
		public string InjectJSCLIENTONLY { get; protected set; } = "";
		public readonly Guid ModifiedByUserID = Guid.Empty;
		public readonly DateTime ModifiedDateTimeUTC = DateTime.MinValue;

		//
		public static BFCloudShowFrame LoadFromValues(Guid frameID, Guid deviceConfigID, int appID, string appName, bool isEnabled, bool isOverlay, int x, int y, int width, int height, string frameHTML, bool frameLockContent, bool frameLockInput, bool frameAllowInvalidSSL, int frameBorderSize, BFColourHTML frameBorderColourNOALPHA, string baseURL, int scaleFactorINT, int frameAutoRefreshSeconds, bool isOpeningLinkInDefaultBrowser, string userAgentOverride, string injectJS, bool frameIsDebugApp, Guid modifiedByUserID, DateTime modifiedDateTimeUTC)
		{
			return new BFCloudShowFrame(frameID, deviceConfigID, appID, appName, isEnabled, isOverlay, x, y, width, height, frameHTML, frameLockContent, frameLockInput, frameAllowInvalidSSL, frameBorderSize, frameBorderColourNOALPHA, baseURL, scaleFactorINT, frameAutoRefreshSeconds, isOpeningLinkInDefaultBrowser, userAgentOverride, injectJS, frameIsDebugApp, modifiedByUserID, modifiedDateTimeUTC);
		}
		public static BFCloudShowFrame LoadFromCopy(BFCloudShowFrame frame)
		{
			// The copy is rebuilt through the constructor, so it is validated and normalized
			// again. The auto-reload interval travels as ValueAsSeconds and is recreated by
			// FromSeconds.
			return new BFCloudShowFrame(frame.FrameID, frame.DeviceConfigID, frame.AppID_CLIENTONLY, frame.AppName, frame.IsEnabled, frame.IsOverlay, frame.BoundsIncludingBorder.X, frame.BoundsIncludingBorder.Y, frame.BoundsIncludingBorder.Width, frame.BoundsIncludingBorder.Height, frame.ContentClientSide, frame.LockContentCLIENTONLY, frame.LockInput, frame.AllowInvalidSSLCLIENTONLY, frame.BorderSize, frame.BorderColourNOALPHA, frame.BaseURLCLIENTONLY, frame.ScaleFactorINT, frame.AutoReloadFullFrameInterval_RELOADSENTIREFRAMENOTAJAX_CLIENTONLY.ValueAsSeconds, frame.IsOpeningLinkInDefaultBrowser, frame.UserAgentOverride, frame.InjectJSCLIENTONLY, frame.IsDebugAppCLIENTONLY, frame.ModifiedByUserID, frame.ModifiedDateTimeUTC);
		}

		// PRIVATE/PROTECTED
		protected BFCloudShowFrame(Guid frameID, Guid deviceConfigID, int appID, string appName, bool isEnabled, bool isOverlay, int x, int y, int width, int height, string frameHTML, bool frameLockContent, bool frameLockInput, bool frameAllowInvalidSSL, int frameBorderSize, BFColourHTML frameBorderColourNOALPHA, string baseURL, int scaleFactorINT, int frameAutoRefreshSeconds, bool isOpeningLinkInDefaultBrowser, string userAgentOverride, string injectJS, bool isDebugApp, Guid modifiedByUserID, DateTime modifiedDateTimeUTC)
		{
			// VARIABLES Independent
			FrameID = frameID;

			//
			if (FrameID == Guid.Empty)
			{
				// An empty Guid counts as a missing ID and stops construction; DeviceConfigID
				// below is checked the same way.
				throw new Exception("BFCloudShowFrame:FrameID is NULL.");
			}

			DeviceConfigID = deviceConfigID;

			//
			if (DeviceConfigID == Guid.Empty)
			{
				throw new Exception("BFCloudShowFrame:DeviceConfigID is NULL.");
			}

			//
			if (width <= 0)
			{
				// Only width and height are checked; x and y may take any value, including
				// negative positions.
				throw new Exception("BFCloudShowFrame:Width is Invalid.");
			}

			if (height <= 0)
			{
				throw new Exception("BFCloudShowFrame:Height is Invalid.");
			}

			//
			AppID_CLIENTONLY = appID;
			AppName = appName;
			IsEnabled = isEnabled;
			IsOverlay = isOverlay;
			ContentClientSide = frameHTML;
			LockContentCLIENTONLY = frameLockContent;
			LockInput = frameLockInput;
			AllowInvalidSSLCLIENTONLY = frameAllowInvalidSSL;
			BorderSize = frameBorderSize;

			// A negative border size is raised to 0 rather than rejected.
			if (BorderSize < 0)
			{
				BorderSize = 0;
			}

			//
			BoundsIncludingBorder = new Rectangle(x, y, width, height);

			//
			BorderColourNOALPHA = frameBorderColourNOALPHA;

			//
			if (BorderColourNOALPHA.AsColor.A < 255)
			{
				// Any border colour that is not fully opaque, with alpha below 255, is replaced by
				// black.
				BorderColourNOALPHA = BFColourHTML.Black;
			}

			//
			BaseURLCLIENTONLY = BFConvert.ToString(baseURL).Trim(); // Get Rid of Leading/Trailing Whitespace

			ScaleFactorINT = scaleFactorINT;

			// A value below 25 falls back to 100, not to the minimum, while a value above 500 is
			// clamped to 500. For example, 10 becomes 100, 600 becomes 500 and 25 stays 25.
			if (ScaleFactorINT < ScaleFactorMinINT)
			{
				ScaleFactorINT = 100;
			}

			if (ScaleFactorINT > ScaleFactorMaxINT)
			{
				ScaleFactorINT = ScaleFactorMaxINT;
			}

			AutoReloadFullFrameInterval_RELOADSENTIREFRAMENOTAJAX_CLIENTONLY = BFInterval.FromSeconds(frameAutoRefreshSeconds);

			IsOpeningLinkInDefaultBrowser = isOpeningLinkInDefaultBrowser;
			UserAgentOverride = userAgentOverride;
			InjectJSCLIENTONLY = injectJS;
			IsDebugAppCLIENTONLY = isDebugApp;

			ModifiedByUserID = modifiedByUserID;
			ModifiedDateTimeUTC = modifiedDateTimeUTC;
		}

		//
		public override string ToString()
		{
			return AppName + " [" + BFFormat.Format(BoundsIncludingBorder) + "]";
		}

		//
		public int CompareTo(BFCloudShowFrame other)
		{
			// A null other sorts first, so every frame compares greater than null.
			if (other == null)
			{
				return 1;
			}

			//
			if (IsEnabled != other.IsEnabled)
			{
				// bool.CompareTo puts false before true, so disabled frames sort before enabled
				// ones; the same holds for each bool compared below.
				return IsEnabled.CompareTo(other.IsEnabled);
			}

			//
			if (IsOverlay != other.IsOverlay)
			{
				return IsOverlay.CompareTo(other.IsOverlay);
			}

			if (BoundsIncludingBorder != other.BoundsIncludingBorder)
			{
				return BoundsIncludingBorder.CompareTo(other.BoundsIncludingBorder);
			}

			if (LockContentCLIENTONLY != other.LockContentCLIENTONLY)
			{
				return LockContentCLIENTONLY.CompareTo(other.LockContentCLIENTONLY);
			}

			if (LockInput != other.LockInput)
			{
				return LockInput.CompareTo(other.LockInput);
			}

			if (AllowInvalidSSLCLIENTONLY != other.AllowInvalidSSLCLIENTONLY)
			{
				return AllowInvalidSSLCLIENTONLY.CompareTo(other.AllowInvalidSSLCLIENTONLY);
			}

			if (BorderSize != other.BorderSize)
			{
				return BorderSize.CompareTo(other.BorderSize);
			}

			// Border colours are compared by their HTML text, ignoring case, so two colours that
			// format identically compare equal.
			if (BorderColourNOALPHA.AsHTML != other.BorderColourNOALPHA.AsHTML)
			{
				return BorderColourNOALPHA.AsHTML.CompareToOrdinalIgnoreCase(other.BorderColourNOALPHA.AsHTML);
			}

			if (ScaleFactorINT != other.ScaleFactorINT)
			{
				return ScaleFactorINT.CompareTo(other.ScaleFactorINT);
			}

			if (AutoReloadFullFrameInterval_RELOADSENTIREFRAMENOTAJAX_CLIENTONLY.ValueAsSeconds != other.AutoReloadFullFrameInterval_RELOADSENTIREFRAMENOTAJAX_CLIENTONLY.ValueAsSeconds)
			{
				return AutoReloadFullFrameInterval_RELOADSENTIREFRAMENOTAJAX_CLIENTONLY.ValueAsSeconds.CompareTo(other.AutoReloadFullFrameInterval_RELOADSENTIREFRAMENOTAJAX_CLIENTONLY.ValueAsSeconds);
			}

			if (IsOpeningLinkInDefaultBrowser != other.IsOpeningLinkInDefaultBrowser)
			{
				return IsOpeningLinkInDefaultBrowser.CompareTo(other.IsOpeningLinkInDefaultBrowser);
			}

			// The user agent is first tested for equality ignoring case, so case differences alone
			// never decide the order.
			if (!string.Equals(UserAgentOverride, other.UserAgentOverride, StringComparison.OrdinalIgnoreCase))
			{
				return UserAgentOverride.CompareToOrdinalIgnoreCase(other.UserAgentOverride);
			}

			if (IsDebugAppCLIENTONLY != other.IsDebugAppCLIENTONLY)
			{
				return IsDebugAppCLIENTONLY.CompareTo(other.IsDebugAppCLIENTONLY);
			}

			// Content
			return ContentClientSideMD5.CompareTo(other.ContentClientSideMD5, CompareOptions.Ordinal);
		}
	}
}
