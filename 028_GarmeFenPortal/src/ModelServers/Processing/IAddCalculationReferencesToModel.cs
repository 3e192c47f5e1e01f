/*
 * Attaches calculations, identified only by Guid ids, to a model.
 */
using System;
using System.Collections.Generic;

namespace ObmeDor.UI.ModelServers.Processing
{
    public interface IAddCalculationReferencesToModel
    {
        void AddReferences(IEnumerable<Guid> calculationIds);
    }
}
