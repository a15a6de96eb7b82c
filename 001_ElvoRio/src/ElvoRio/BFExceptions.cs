/*
 * Turns native result codes, Win32 errors, exceptions and stack frames into log entries, thrown
 * exceptions or readable text. The result-code helpers treat 0 as success; otherwise they either
 * log through BFLog and return false, or throw with a message that names the method. BuildMessages
 * walks an exception and its inner chain recursively and adds WebException details from
 * BuildMessagesExtra. The web helpers read a WebException's response body through an extension
 * method so it can be wrapped or rethrown. The call-information methods describe the caller or the
 * whole stack using System.Diagnostics.StackTrace.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;

namespace ElvoRio
{
	public static class BFExceptions
	{
		/// <summary>
		/// When true, BuildMessages appends each exception's stack trace after its message.
		/// </summary>
		public static readonly bool ShowFullStackTrace;

		public static bool ReturnFalseOnError(int hr, string method)
		{
			return ReturnFalseOnError(hr, method, "");
		}

		/// <summary>
		/// Only hr == 0 counts as success, so positive success codes such as S_FALSE (1) are also
		/// logged as failures and return false.
		/// </summary>
		public static bool ReturnFalseOnError(int hr, string method, string notes)
		{
			if (hr == 0)
			{
				return true;
			}

			if (notes.Length == 0)
			{
				BFLog.Write("Failed to call " + method + ". [HR: " + hr.ToStringInvariant() + "]", BFPublicEnums.BFLogModeEnum.Fail, BFPublicEnums.BFLogLevelEnum.L2_Detailed);
			}
			else
			{
				BFLog.Write("Failed to call " + method + ": " + notes + " [HR: " + hr.ToStringInvariant() + "]", BFPublicEnums.BFLogModeEnum.Fail, BFPublicEnums.BFLogLevelEnum.L2_Detailed);
			}

			return false;
		}

		public static void ThrowOnError(int hr, string method)
		{
			ThrowOnError(hr, method, "");
		}

		public static void ThrowOnError(int hr, string method, string notes)
		{
			if (hr == 0)
			{
				return;
			}

			if (notes.Length == 0)
			{
				throw new Exception("Failed to call " + method + ". [HR: " + hr.ToStringInvariant() + "]");
			}
			else
			{
				throw new Exception("Failed to call " + method + ": " + notes + " [HR: " + hr.ToStringInvariant() + "]");
			}
		}

		/// <summary>
		/// Meant for Win32 calls that return a boolean. On false, the last Win32 error is converted
		/// to an HRESULT and thrown, so this must run before any other platform call overwrites the
		/// last-error value.
		/// </summary>
		public static void ThrowOnError(bool returnValue, string method)
		{
			if (returnValue)
			{
				return;
			}

			ThrowOnError(Marshal.GetHRForLastWin32Error(), method);
		}

		public static string BuildMessages(Exception ex, bool readWebExceptionIfNeeded = false)
		{
			try
			{
				if (ex == null)
				{
					return "";
				}

				// Layout: the trimmed message with web details (and the stack if enabled), then
				// the inner chain, then the type in brackets. For example, an outer exception
				// wrapping one inner exception gives the outer message, the inner message,
				// '[InnerType]' and then '[OuterType]', each on its own line.
				string buffer = "";

				if (string.IsNullOrWhiteSpace(ex.Message) == false)
				{
					if (ex.StackTrace != null && ShowFullStackTrace)
					{
						buffer += ex.Message.Trim() + BuildMessagesExtra(ex, readWebExceptionIfNeeded) + " [Stack: " + ex.StackTrace + "]";
					}
					else
					{
						buffer += ex.Message.Trim() + BuildMessagesExtra(ex, readWebExceptionIfNeeded);
					}
				}

				if (ex.InnerException != null)
				{
					// The recursion applies the same layout to the inner exception, so the
					// innermost type line comes first among the bracketed type lines.
					string inner = BuildMessages(ex.InnerException, readWebExceptionIfNeeded).Trim();

					if (inner.Length > 0)
					{
						buffer += Environment.NewLine + inner;
					}
				}

				string exType = ex.GetType().ToString();

				buffer += Environment.NewLine + "[" + exType + "]";

				return buffer;
			}
			catch (Exception ex2)
			{
				// A failure while formatting returns this short text, so callers never get an
				// exception from BuildMessages.
				return "Error @ BuildMessages: " + ex2.Message;
			}
		}

		public static string BuildMessages(string prefixLine, Exception ex, bool readWebExceptionIfNeeded)
		{
			try
			{
				// A prefix that is blank after trimming adds no leading line.
				prefixLine = prefixLine.Trim();

				if (prefixLine.Length == 0)
				{
					return BuildMessages(ex, readWebExceptionIfNeeded);
				}

				return prefixLine + Environment.NewLine + BuildMessages(ex, readWebExceptionIfNeeded);
			}
			catch (Exception ex2)
			{
				return "Error @ BuildMessages: " + ex2.Message;
			}
		}

		/// <summary>
		/// Only a WebException gets extras: its status, optionally its response body, and, when a
		/// response exists, the content length plus HTTP status, description and URI. Other
		/// exception types, or any failure here, give an empty string.
		/// </summary>
		private static string BuildMessagesExtra(Exception ex, bool readWebExceptionIfNeeded)
		{
			try
			{
				WebException webEx = ex as WebException;

				if (webEx != null)
				{
					string exceptionMessages = Environment.NewLine + "Status: " + webEx.Status.ToString();

					if (readWebExceptionIfNeeded)
					{
						exceptionMessages += Environment.NewLine + "WebException Content: " + ReadWebExceptionResponseStreamString(ex);
					}

					if (webEx.Response != null)
					{
						exceptionMessages += Environment.NewLine + "Content Length: " + BFConvert.ToString(webEx.Response.ContentLength);

						var httpWebResponse = webEx.Response as HttpWebResponse;

						if (httpWebResponse != null)
						{
							exceptionMessages += Environment.NewLine + "Status Code: " + httpWebResponse.StatusCode.ToString();
							exceptionMessages += Environment.NewLine + "Status Description: " + BFConvert.ToString(httpWebResponse.StatusDescription);
							exceptionMessages += Environment.NewLine + "Response URL: " + BFConvert.ToString(httpWebResponse.ResponseUri);
						}
					}

					return exceptionMessages;
				}
				else
				{
					return "";
				}
			}
			catch
			{
				return "";
			}
		}

		public static string GetCallInformationLast(string separator, string suffix)
		{
			// Frame 0 is GetCallInformation and frame 1 is this method, so frame 3 names the
			// method that called the caller of GetCallInformationLast.
			return GetCallInformation(3, separator, suffix);
		}

		public static string GetCallInformation(int frame, string separator, string suffix)
		{
			try
			{
				// A frame index past the end of the stack gives null through ?. and yields an
				// empty string.
				MethodBase method = new StackTrace().GetFrame(frame)?.GetMethod();

				if (method == null || method.DeclaringType == null)
				{
					return "";
				}

				return BFConvert.ToString(method.DeclaringType.FullName) + separator + BFConvert.ToString(method.Name) + suffix;
			}
			catch
			{
				return "Could not load calling information.";
			}
		}

		public static string GetCallInformationComplete()
		{
			try
			{
				string buffer = "";

				StackTrace trace = new StackTrace(0, true);

				if (trace == null)
				{
					throw new Exception("Stack is NULL.");
				}

				// Frames 0 and 1 are this method and its direct caller, so the list starts two
				// levels up. Entries are 'Type:Method()' with an optional '[line:column]', joined
				// by ' • '.
				for (int i = 2; i < trace.FrameCount; i++)
				{
					StackFrame stackFrame = trace.GetFrame(i);

					if (stackFrame == null)
					{
						throw new Exception("Frame is NULL: " + i.ToStringInvariant());
					}

					MethodBase method = stackFrame.GetMethod();

					if (method == null)
					{
						throw new Exception("Method is NULL: " + i.ToStringInvariant());
					}

					// Line and column are 0 when the frame has no file information, and they are
					// shown as '-'.
					string fileName = stackFrame.GetFileLineNumber().ToStringInvariantWithCommas();

					if (fileName == "0")
					{
						fileName = "-";
					}

					string fileCol = stackFrame.GetFileColumnNumber().ToStringInvariantWithCommas();

					if (fileCol == "0")
					{
						fileCol = "-";
					}

					if (buffer.Length > 0)
					{
						buffer = buffer + " • ";
					}

					if (method.DeclaringType == null)
					{
						buffer = buffer + "Method:DeclaringType is NULL:" + i.ToStringInvariant() + ":" + BFConvert.ToStringTrim(method.Name) + "()";
					}
					else
					{
						buffer = buffer + BFConvert.ToStringTrim(method.DeclaringType.FullName) + ":" + BFConvert.ToStringTrim(method.Name) + "()";
					}

					if (fileName.EqualsOrdinalIgnoreCase("-") == false || fileName.EqualsOrdinalIgnoreCase("-") == false)
					{
						buffer = buffer + " [" + fileName + ":" + fileCol + "]";
					}
				}

				return buffer.Trim();
			}
			catch (Exception ex)
			{
				// A null frame or method aborts the whole walk, and only this bracketed message is
				// returned instead of a partial list.
				return "[Failed to call GetCallInformationComplete: " + ex.Message + "]";
			}
		}

		public static string ReadWebExceptionResponseStreamString(Exception exRaw)
		{
			try
			{
				var ex = exRaw as WebException;

				if (ex == null)
				{
					return "";
				}

				// The body is read by the WebException extension method; if reading fails, the
				// failure is logged and an empty string is returned.
				return ex.ReadWebExceptionResponseStreamString();
			}
			catch (Exception ex2)
			{
				BFLog.Write("BFExceptions", "ReadWebExceptionResponseStreamString", ex2, "ReadWebExceptionResponseStreamString");
				return "";
			}
		}

		public static WebException GetWebException(Exception exRaw)
		{
			// Returns null when the body is empty or unreadable. Otherwise it returns a new
			// WebException with the body as its message and the original exception as its inner
			// exception.
			string errMsg = ReadWebExceptionResponseStreamString(exRaw);

			if (errMsg.Length == 0)
			{
				return null;
			}

			return new WebException(errMsg, exRaw);
		}

		/// <summary>
		/// Returns without throwing for any exception that is not a WebException. When the body has
		/// text, the new exception keeps the original status and response.
		/// </summary>
		public static void ThrowWebException(Exception exRaw)
		{
			var ex = exRaw as WebException;

			if (ex == null)
			{
				return;
			}

			string errMsg = ex.ReadWebExceptionResponseStreamString();

			if (errMsg.Length == 0)
			{
				// Rethrown through ExceptionDispatchInfo, which keeps the original stack trace.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex).Throw();
			}

			throw new WebException(errMsg, exRaw, ex.Status, ex.Response);
		}

		public static string GetLastPinvokeNativeError()
		{
			// Must be called right after the failing platform call, before another call replaces
			// the last-error value.
			return "[Error: " + Marshal.GetLastWin32Error().ToStringInvariant() + ", HR: " + Marshal.GetHRForLastWin32Error().ToStringInvariant() + "]";
		}
	}
}
