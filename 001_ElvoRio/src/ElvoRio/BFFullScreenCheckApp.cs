/*
 * Records one window found by a full-screen check: its handle, class name, screen bounds and the
 * reason it counted, all fixed at construction.
 */
using System;
using System.Drawing;

namespace ElvoRio
{
	public class BFFullScreenCheckApp
	{
		public readonly IntPtr WindowHandle;
		public readonly string WindowClass;
		public readonly Rectangle WindowScreenBounds;
		public readonly BFPublicEnums.BFFullScreenReasonEnum Reason;

		public BFFullScreenCheckApp(IntPtr windowHandle, string windowClass, Rectangle windowScreenBounds, BFPublicEnums.BFFullScreenReasonEnum reason)
		{
			this.WindowHandle = windowHandle;
			this.WindowClass = windowClass;
			this.WindowScreenBounds = windowScreenBounds;
			this.Reason = reason;
		}

		public override string ToString()
		{
			// The handle text comes from BFFormat.Format, so a zero handle shows as "-".
			return BFFormat.Format(WindowHandle) + ": "
							+ WindowClass + ", "
							+ WindowScreenBounds.ToString() + ", "
							+ Reason.ToString();
		}
	}
}
