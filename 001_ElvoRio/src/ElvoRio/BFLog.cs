/*
 * Logging entry points that the other classes call from their catch blocks and warnings. Each
 * overload takes a message, an exception or both, optionally a mode and level, plus member name,
 * file path and line number filled in at each call site by the Caller attributes. Every body is
 * empty, so these calls record nothing, and the callers' fallback values are the only sign of a
 * failure.
 */
using System;
using System.Runtime.CompilerServices;

namespace ElvoRio
    {
    public static class BFLog
        {
        public static void Write(Exception ex, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0)
            {
            }


        /// <summary>
        /// Obsolete with false produces a warning rather than an error, so existing calls still
        /// build.
        /// </summary>
        [Obsolete("Use the new overloads without codeClass and codeMethod.", false)]
        public static void Write(string codeClassNOTUSED, string codeMethodNOTUSED, Exception ex, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0)
            {
            }


        public static void Write(string message, Exception ex, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0)
            {
            }


        [Obsolete("Use the new overloads without codeClass and codeMethod.", false)]
        public static void Write(string codeClassNOTUSED, string codeMethodNOTUSED, string message, Exception ex, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0)
            {
            }


        public static void Write(string message, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0)
            {
            }


        public static void Write(string message, BFPublicEnums.BFLogModeEnum mode, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0)
            {
            }


        /// <summary>
        /// This overload carries the warnings from BFJsonNode's Name, ValueAsNode and
        /// ValueAsString.
        /// </summary>
        public static void Write(string message, BFPublicEnums.BFLogModeEnum mode, BFPublicEnums.BFLogLevelEnum level, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0)
            {
            }
        }
    }
