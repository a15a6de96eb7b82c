/*
 * Wraps a cache key string in a CACHE_ prefix, compares keys by their prefixed value using ordinal
 * comparison, and converts implicitly to that string for use as a Preferences key.
 */
using ElvoRio;
using System;

namespace GalriRix
{
    public class GalriRixCacheKey : IEquatable<GalriRixCacheKey>
    {
        public readonly string Value = "";

        public GalriRixCacheKey(string value)
        {
            Value = "CACHE_" + value;
        }

        public bool Equals(GalriRixCacheKey other)
        {
            return Value.EqualsOrdinal(other?.Value);
        }

        public override string ToString()
        {
            return Value;
        }

        public static implicit operator string(GalriRixCacheKey key)
        {
            return key.Value;
        }
    }
}
