/*
 * Declares named delegate types for callbacks, named by their shape. The part after Delegate lists
 * the parameter types, with Empty meaning none, and a _Ret suffix gives a non-void return type.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ElvoRio
{
    public static class BFDelegates
    {
        public delegate void DelegateBool(bool value);
        public delegate bool DelegateBoolBool_RetBool(bool value1, bool value2);
        public delegate bool DelegateBool_RetBool(bool value);
        public delegate void DelegateColor(System.Drawing.Color color);
        public delegate void DelegateEmpty();
        /// <summary>
        /// Returns a Task so callers can await the callback, even though the name has no _Ret
        /// suffix.
        /// </summary>
        public delegate Task DelegateEmptyAsync();
        public delegate bool DelegateEmpty_RetBool();
        public delegate int DelegateEmpty_RetInt();
        public delegate IntPtr DelegateEmpty_RetIntPtr();
        public delegate string DelegateEmpty_RetString();
        public delegate void DelegateException(Exception ex);
        public delegate void DelegateInt(int value);
        public delegate void DelegateIntPtr(IntPtr value);
        public delegate bool DelegateIntPtr_RetBool(IntPtr value);
        public delegate bool DelegateInt_RetBool(int value);
        public delegate void DelegateListString(List<string> values);
        public delegate void DelegateObject(object value);
        /// <summary>
        /// Has the same signature as DelegateObject, but C# treats them as distinct types that
        /// cannot be assigned to each other.
        /// </summary>
        public delegate void DelegateObjectNullable(object value);
        public delegate void DelegateString(string value);
        public delegate string DelegateString_RetString(string value);
    }
}
