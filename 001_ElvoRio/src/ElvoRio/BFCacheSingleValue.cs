/*
 * Holds one value of type T and fetches it through the delegate given to the constructor only when
 * the cached copy has gone stale. Value returns the stored copy while TimerUpdate is running and
 * still under Timeout. Otherwise it calls the delegate, stores the result and its mode, and
 * restarts the timer. ValueWithRefresh skips the freshness test and always fetches. Both getters
 * work under LockValue, and if anything inside them throws they return DefaultValue.
 */
using System;

namespace ElvoRio
{
	//
	public class BFCacheSingleValue<T>
	{
		/// <summary>
		/// The delegate receives the value cached so far, so it can return it unchanged or build on
		/// it. It reports through returnedValueMode how the result was obtained, and that mode is
		/// kept in LastValueMode.
		/// </summary>
		public delegate T GetValueDelegate(T valueCurrent, out BFPublicEnums.BFCacheSingleValueEnum returnedValueMode);

		// Name
		public string Name { get; private set; } = "";
		public string ExtraInfo { get; set; } = "";

		// Value
		public T DefaultValue { get; private set; }
		private readonly BFSafeLock LockValue;
		private readonly BFSafeTimer TimerUpdate = new BFSafeTimer(false, "");
		private readonly BFInterval Timeout;
		private readonly GetValueDelegate MethodGetValue;
		private T _value;
		public BFPublicEnums.BFCacheSingleValueEnum LastValueMode { get; private set; }

		// LogLevel
		private readonly BFPublicEnums.BFLogLevelEnum LogLevel;

		// Value
		public T Value
		{
			get
			{
				try
				{
					using (LockValue.Lock("Value:Get"))
					{
						// Check Cached Value
						if (TimerUpdate.IsRunning == true && TimerUpdate.IsUnder(Timeout))
						{
							if (LogLevel != BFPublicEnums.BFLogLevelEnum.L0_None)
							{
								BFLog.Write("[" + Name + "] Using Cached Value", BFPublicEnums.BFLogModeEnum.Info, LogLevel);
							}

							// Return Cached Value
							return _value;
						}
						else
						{
							// Update Value
							if (LogLevel != BFPublicEnums.BFLogLevelEnum.L0_None)
							{
								BFLog.Write("[" + Name + "] Getting Value", BFPublicEnums.BFLogModeEnum.Info, LogLevel);
							}

							BFPublicEnums.BFCacheSingleValueEnum valueMode;
							_value = MethodGetValue(_value, out valueMode);
							LastValueMode = valueMode;

							// Restart Timer for Timeout
							TimerUpdate.StartWithReset();

							// Return Value
							return _value;
						}
					}
				}
				catch (Exception ex)
				{
					if (LogLevel != BFPublicEnums.BFLogLevelEnum.L0_None)
					{
						BFLog.Write("BFCacheSingleValue:" + Name, "Value:Get", ex);
					}

					// If the delegate throws, _value is not reassigned, yet this read returns
					// DefaultValue rather than the older cached value.
					return DefaultValue;
				}
			}
		}
		public T ValueWithRefresh
		{
			get
			{
				try
				{
					using (LockValue.Lock("ValueWithRefresh:Get"))
					{
						// Update Value
						if (LogLevel != BFPublicEnums.BFLogLevelEnum.L0_None)
						{
							BFLog.Write("[" + Name + "] Getting Value", BFPublicEnums.BFLogModeEnum.Info, LogLevel);
						}

						BFPublicEnums.BFCacheSingleValueEnum valueMode;
						_value = MethodGetValue(_value, out valueMode);
						LastValueMode = valueMode;

						// Restart Timer for Timeout
						TimerUpdate.StartWithReset();

						// Return Value
						return _value;
					}
				}
				catch (Exception ex)
				{
					if (LogLevel != BFPublicEnums.BFLogLevelEnum.L0_None)
					{
						BFLog.Write("BFCacheSingleValue:" + Name, ex);
					}

					return DefaultValue;
				}
			}
		}

		//
		public BFCacheSingleValue(string name, T defaultValue, BFInterval timeout, GetValueDelegate methodGetValue)
		{
			// Persist
			Name = name;
			DefaultValue = defaultValue;

			// Persistent Checks
			if (timeout == null)
			{
				throw new Exception("Timeout is NULL.");
			}

			//
			Timeout = timeout;
			// LogLevel is fixed at L3_All here, so the L0_None checks in the getters always pass
			// and every read writes a log entry.
			LogLevel = BFPublicEnums.BFLogLevelEnum.L3_All;
			MethodGetValue = methodGetValue;

			// Value
			_value = DefaultValue;

			LockValue = new BFSafeLock("LockValue:" + Name);
		}
	}
}
