/*
 * Registered as one shared instance, it snapshots a pipeline definition state into a new list made
 * from a Clone of each column. Adding or removing columns on the source later does not change that
 * list.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.UI.Resources.DomainReferences
{
    [SingleInstance(As = new[] {typeof(ILastKnownPipelineDefinitionStateGenerator)})]
    public class LastKnownPipelineDefinitionStateGenerator : ILastKnownPipelineDefinitionStateGenerator
    {
        public ILastKnownPipelineDefinitionState Generate(ICommonPipelineDefinitionState state)
        {
            // A null state throws NullReferenceException, and a null Columns makes Select throw
            // ArgumentNullException.
            return new LastKnownPipelineDefinitionState(state.Columns.Select(c => c.Clone()).ToList());
        }
    }
}
