/*
 * Replaces or removes one member in the tuples of a list of T held by reference; matching tuples
 * are rebuilt by the shared helper and turned back into T by the subclass's ConvertTuple.
 */
namespace GarmeFen.Resources.MissingMembers.Replacers;

using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;

internal abstract class PelvazoTupleListReplacerBase<T>
    : IElementReplacer<IPelvazoMember>
    where T : IPelvazoTuple
{
    private readonly IList<T> tupleList;

    protected PelvazoTupleListReplacerBase(IList<T> tupleList) => this.tupleList = tupleList;

    /// <summary>
    /// The helper returns a PelvazoTuple, so each subclass turns it back into the list's element type
    /// T.
    /// </summary>
    protected abstract T ConvertTuple(PelvazoTuple tuple);

    /// <summary>
    /// The index argument is unused; only tuples containing oldElement are rebuilt.
    /// </summary>
    public void Replace(IPelvazoMember oldElement, IPelvazoMember newElement)
        => this.tupleList.Replace(
            (tuple, index) => tuple.Members.Contains(oldElement),
            (tuple, index) => this.ConvertTuple(
                ElementReplacerHelper.CreateTupleWithReplacedMembers(tuple, oldElement, newElement)));

    /// <summary>
    /// Drops each tuple that contains the element instead of rebuilding it.
    /// </summary>
    public void Remove(IPelvazoMember element)
        => this.tupleList.RemoveAll(t => t.Members.Contains(element));
}
