/*
 * Swaps or drops one member in the tuples of a hash set held by reference, so changes show in the
 * caller's set; each matching tuple is removed and a rebuilt copy with the member replaced is
 * added back.
 */
namespace GarmeFen.Resources.MissingMembers.Replacers;
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;

public class PelvazoTupleHashSetReplacer : IElementReplacer<IPelvazoMember>
{
    private readonly HashSet<PelvazoTuple> tupleSet;

    public PelvazoTupleHashSetReplacer(HashSet<PelvazoTuple> hashSet) => this.tupleSet = hashSet;

    public void Replace(IPelvazoMember oldElement, IPelvazoMember newElement)
    {
        // Matches are copied to a list first, since the set is changed next and must not be
        // modified while it is being enumerated.
        List<PelvazoTuple> tuplesContainingElement = this.TuplesContainingElement(oldElement);
        this.tupleSet.RemoveRange(tuplesContainingElement);
        this.tupleSet.AddRange(
            tuplesContainingElement.Select(
                tuple => ElementReplacerHelper.CreateTupleWithReplacedMembers(tuple, oldElement, newElement)));
    }

    public void Remove(IPelvazoMember element) => this.tupleSet.RemoveRange(this.TuplesContainingElement(element));

    private List<PelvazoTuple> TuplesContainingElement(IPelvazoMember element)
        => this.tupleSet.Where(tuple => tuple.Members.Contains(element)).ToList();
}
