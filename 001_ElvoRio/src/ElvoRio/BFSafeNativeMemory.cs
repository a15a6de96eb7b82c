/*
 * Owns a block of unmanaged memory from AllocHGlobal, Size bytes long. When zeroMemory is set, it
 * is zero-filled by copying in a new managed byte array of the same size.
 */
using System;
using System.Runtime.InteropServices;

namespace ElvoRio
{
	/// <summary>
	/// A block of unmanaged memory that is freed on Dispose.
	/// </summary>
	public sealed class BFSafeNativeMemory : IDisposable
	{
		public readonly string Name;
		public readonly int Size;
		public IntPtr Pointer { get; private set; }
		private readonly bool FreeOnDispose;

		public BFSafeNativeMemory(string name, int size, bool zeroMemory, bool freeOnDispose)
		{
			Name = name;
			Size = size;
			FreeOnDispose = freeOnDispose;
			Pointer = Marshal.AllocHGlobal(size);
			if (zeroMemory)
			{
				Marshal.Copy(new byte[size], 0, Pointer, size);
			}
		}

		public void Dispose()
		{
			if (FreeOnDispose && Pointer != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(Pointer);
			}
			// Cleared even when FreeOnDispose is false, so a repeated Dispose frees nothing.
			Pointer = IntPtr.Zero;
		}
	}
}
