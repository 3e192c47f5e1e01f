/*
 * Declares generating a pipeline from data entry into the resource with the given id.
 */
using System;

namespace ObmeDor.UI.Helper;

public interface IFromDataEntryPipelineGenerator{
    void GeneratePipeline(Guid newPipelineResourceId);
}
