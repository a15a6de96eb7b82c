/*
 * Base model with a readonly Guid ID and a Name, which the constructor rejects when null.
 */
using System;

namespace GalriRix
{
    public abstract class GalriRixModelBase
    {
        public readonly Guid ID;
        public string Name;

        public GalriRixModelBase(Guid id, string name)
        {
            ID = id;
            Name = name ?? throw new ArgumentNullException(nameof(name));
        }
    }
}
