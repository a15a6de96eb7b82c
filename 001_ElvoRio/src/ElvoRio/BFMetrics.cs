/*
 * Counts named events in memory while enabled and, once a second, writes every count to the log
 * and starts again from zero. TimerEnabled creates or disposes the flush timer under LockData, and
 * Add and the timer callback update or drain the shared dictionary under the same lock.
 * IsTimerEnabledQuick is read without the lock, so both can return quickly when metrics are off.
 */
using System;
using System.Collections.Generic;


namespace ElvoRio
{
    public static class BFMetrics
    {
        /// <summary>
        /// TimerEnabled sets this after creating or disposing the timer.
        /// </summary>
        public static bool IsTimerEnabledQuick = false;
        /// <summary>
        /// Maps each key to the number of Add calls since the last flush.
        /// </summary>
        private static readonly Dictionary<string, int> Data = new Dictionary<string, int>();

        private static readonly BFSafeLock LockData = new BFSafeLock("LockData");

        private static System.Threading.Timer TimerFlushLog = null;

        public static bool TimerEnabled
        {
            set
            {
                try
                {
                    using (LockData.Lock("TimerEnabled:Set"))
                    {
                        // Enabling twice keeps the existing timer, and disabling with no timer
                        // only clears the flag, so repeated sets create or dispose nothing extra.
                        if (value)
                        {
                            if (TimerFlushLog != null)
                            {
                                BFLog.Write("Metrics Enabled: Timer Exists.", BFPublicEnums.BFLogModeEnum.Info, BFPublicEnums.BFLogLevelEnum.L1_Important);
                                IsTimerEnabledQuick = true;
                                return;
                            }

                            BFLog.Write("Metrics Enabled: Creating Timer.", BFPublicEnums.BFLogModeEnum.Info, BFPublicEnums.BFLogLevelEnum.L1_Important);
                            // The timer runs TimerFlushLogCallback at a 1000 ms interval.
                            TimerFlushLog = BFTimerThreading.GetTimer(new System.Threading.TimerCallback(TimerFlushLogCallback), BFInterval.FromMS(1000));
                            IsTimerEnabledQuick = true;
                        }
                        else
                        {
                            if (TimerFlushLog == null)
                            {
                                BFLog.Write("Metrics Disabled: Timer is Disposed.", BFPublicEnums.BFLogModeEnum.Info, BFPublicEnums.BFLogLevelEnum.L1_Important);
                                IsTimerEnabledQuick = false;
                                return;
                            }

                            BFLog.Write("Metrics Disabled: Disposing Timer.", BFPublicEnums.BFLogModeEnum.Info, BFPublicEnums.BFLogLevelEnum.L1_Important);
                            BFDispose.Dispose(ref TimerFlushLog);
                            IsTimerEnabledQuick = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    BFLog.Write(ex);
                }
            }

        }



        private static void TimerFlushLogCallback(object state)
        {
            try
            {
                // Quick exit, without taking the lock, when metrics are disabled or nothing has
                // been counted.
                if ((!IsTimerEnabledQuick) || (Data.Keys.Count == 0))
                {
                    return;
                }

                using (LockData.Lock("TimerFlushLogCallback"))
                {
                    BFLog.Write(".............................................", BFPublicEnums.BFLogModeEnum.Info, BFPublicEnums.BFLogLevelEnum.L1_Important);

                    foreach (string key in Data.Keys)
                    {
                        BFLog.Write(Data[key].ToStringInvariant() + ": " + key, BFPublicEnums.BFLogModeEnum.Info, BFPublicEnums.BFLogLevelEnum.L1_Important);
                    }

                    // Clearing after the dump makes each flush report only the counts since the
                    // previous one.
                    Data.Clear();
                }
            }
            catch (Exception ex)
            {
                BFLog.Write(ex);
            }
        }

        public static void Add(string key)
        {
            try
            {
                if (!IsTimerEnabledQuick)
                {
                    return;
                }

                using (LockData.Lock("Add"))
                {
                    // The first Add for a key stores 1 and later ones increment it, so three calls
                    // log "3: key".
                    if (Data.ContainsKey(key))
                    {
                        Data[key] += 1;
                    }
                    else
                    {
                        Data.Add(key, 1);
                    }
                }
            }
            catch (Exception ex)
            {
                BFLog.Write("BFMetrics", "Add", ex);
            }
        }

    }
}
