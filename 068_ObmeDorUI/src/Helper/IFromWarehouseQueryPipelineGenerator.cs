/*
 * Declares generating a pipeline from a warehouse query, given only the new resource id.
 */
using System;

namespace ObmeDor.UI.Helper;

public interface IFromWarehouseQueryPipelineGenerator{
    void GeneratePipeline(Guid newPipelineResourceId);
}
