/*
 * Declares a generic Clone contract and a page contract exposing two Guid IDs.
 */
using System;

namespace ElvoRio
{
    public interface BFICloneable<T>
    {
        T Clone();
    }

    public interface BFMasterPageBASE
    {
        Guid RequestID { get; }

        Guid CurrentUserIDFORLOGGING { get; }
    }
}
