/*
 * Applies a substitution of a unique-name cube object across a shared list of expansions. Replace
 * lets each expansion perform its own swap, and Remove drops the expansions whose own cube object
 * equals the removed one.
 */
using System.Collections.Generic;
using GarmeFen.Resources.CellSets.ExpandCollapses;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.MissingMembers.Replacers
{
    public class ExpansionCollectionReplacer : IElementReplacer<IUniqueNameCubeObject>
    {
        private List<IExpansion> _expansions;
        public ExpansionCollectionReplacer(List<IExpansion> collection)
        {
            this._expansions = collection;
        }
        public void Replace(IUniqueNameCubeObject oldElement, IUniqueNameCubeObject newElement)
        {
            foreach (var expansion in _expansions)
            {
                expansion.ReplaceCubeObject(oldElement, newElement);
            }
        }

        public void Remove(IUniqueNameCubeObject element)
        {
            // Matching goes through Equals, so which expansions are removed depends on how the
            // cube object defines equality.
            _expansions.RemoveAll(expansion => expansion.UniqueNameCubeObject.Equals(element));
        }
    }
}
