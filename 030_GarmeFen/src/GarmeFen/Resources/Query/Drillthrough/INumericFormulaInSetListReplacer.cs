/*
 * Replaces formula containers in a SetList filter layer with equivalent sets, either all of them
 * or only the ones whose Guid ids are listed.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query.Drillthrough
{
    public interface INumericFormulaInSetListReplacer
    {
        void ReplaceAllFormulaContainersWithSetEquivalents(SetList filterLayer);
        void ReplaceFormulaContainersWithSetEquivalents(SetList filterLayer, IEnumerable<Guid> filterLayerFormulaMembersToExplode);
    }
}
