/*
 * Declares a hierarchy member tied to a loader column, giving its member key, parent key, child
 * keys, label and subfolder.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Processing
{
    public interface ILoaderSumMember
    {
        IColumn Column { get; }
        MemberKey Member { get; }
        IReadOnlyList<MemberKey> Children { get; }
        MemberKey Parent { get; }
        string Label { get; }
        string Subfolder { get; }
    }
}
