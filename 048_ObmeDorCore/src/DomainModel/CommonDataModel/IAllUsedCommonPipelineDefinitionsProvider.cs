using System.Collections.Generic;
using ObmeDor.Core.DomainModel.CommonDataModel;

namespace ObmeDor.Core.DomainModel.CommonDataModel;

// you can get all of the common pipeline definitions -- -instanciated -- from this interface
public interface IAllUsedCommonPipelineDefinitionsProvider
{
    /// <summary>
    /// Returns every common pipeline definition in use, already instantiated from its reference.
    /// </summary>
    IEnumerable<ICommonPipelineDefinition> CommonPipelineDefinitions();
}
