/*
 * Narrows the processing dependency-cycle rule to pipelines. It tells the base rule which
 * warehouse operation node is the object under validation. A visitor answers true only for the
 * pipeline node equal to the context's pipeline, and false for every data-script node.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    public abstract class PipelineDependencyCycleValidationRule : ProcessingDependencyCycleValidationRule
    {
        protected PipelineDependencyCycleValidationRule(IValidationContext validationContext, IWarehouseOperationNodeFactory warehouseOperationNodeFactory)
            : base(validationContext, warehouseOperationNodeFactory)
        {
        }

        protected override bool NodeIsValidatingObject(WarehouseOperationNode node)
        {
            // A new judge is created on each call, holding the context's pipeline for comparison.
            return node.Accept(new NodeIsPipelineJudge(ValidationContext.Pipeline));
        }
        
        class NodeIsPipelineJudge : IWarehouseOperationVisitor<bool>
        {
            IPipeline _pipeline;
            
            public NodeIsPipelineJudge(IPipeline pipeline)
            {
                _pipeline = pipeline;
            }
            
            public bool Visit(IPipeline pipeline1)
            {
                // Matching uses the pipeline's Equals, not the node itself.
                return pipeline1.Equals(_pipeline);
            }

            public bool Visit(Processing.Scripts.IDataScript dataScript)
            {
                return false;
            }
        }
    }
}
