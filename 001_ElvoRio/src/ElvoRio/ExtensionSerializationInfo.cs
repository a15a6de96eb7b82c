using System;
using System.Runtime.Serialization;

namespace ElvoRio
{
	public static class ExtensionSerializationInfo
	{
		/// <param name="info">SerializationInfo this method extends.</param>
		/// <param name="name">The name.</param>
		/// <param name="value">The value.</param>
		public static void AddValueInt( this SerializationInfo info, string name, int value )
		{
			info.AddValue( name, value );
		}

		/// <param name="info">SerializationInfo this method extends.</param>
		/// <param name="name">The name.</param>
		/// <param name="value">The value.</param>
		public static void AddValueUInt( this SerializationInfo info, string name, uint value )
		{
			info.AddValue( name, value );
		}

		/// <param name="info">SerializationInfo this method extends.</param>
		/// <param name="name">The name.</param>
		public static T GetValue<T>( this SerializationInfo info, String name )
		{
			// The cast throws if the stored value cannot be returned as T.
			return (T) info.GetValue( name, typeof( T ) );
		}
	}
}
