/*
 * Base error rule that fails when a dependency cycle among warehouse operations includes the
 * object being validated. Validate builds operation nodes from the subclass's roots, runs a cycle
 * detector, and keeps only cycles containing a node the subclass recognises. It stores those
 * cycles, and the message arguments list the names of every node in them. MessageArguments reads
 * the stored cycles, so it is meaningful only after Validate has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Processing;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation
{
    public abstract class ProcessingDependencyCycleValidationRule : IValidationRule
    {
        /// <summary>
        /// Null until Validate runs, and replaced by each call.
        /// </summary>
        protected DependencyCycle<WarehouseOperationNode>[] DependencyCycles;
        private IWarehouseOperationNodeFactory _warehouseOperationNodeFactory;

        protected ProcessingDependencyCycleValidationRule(IValidationContext validationContext, IWarehouseOperationNodeFactory warehouseOperationNodeFactory)
        {
            _warehouseOperationNodeFactory = warehouseOperationNodeFactory;
            this.ValidationContext = validationContext;
        }

        public IValidationContext ValidationContext { get; }

        public abstract Enum Code { get; }

        public virtual Severity Severity => Severity.Error;

        public virtual IStringFormatArguments MessageArguments => new StringFormatArguments(DescriptionOfNodesInDependencyCycles);

        protected string DescriptionOfNodesInDependencyCycles => GetNamesOfNodesInvolvedInDependencyCycles().Select(n => ValidationCodeText.Identifier_Quotes.FormatWith(n)).Join(ValidationCodeText.Identifier_Delimiter);

        private IEnumerable<string> GetNamesOfNodesInvolvedInDependencyCycles()
        {
            // A node found in several cycles is named once per cycle, because no deduplication
            // happens.
            return DependencyCycles.SelectMany(dc => dc.Nodes.Select(n => n.Accept(new NodeNameVisitor())));
        }

        protected abstract bool NodeIsValidatingObject(WarehouseOperationNode node);

        public bool? Validate()
        {
            var allOperationNodes = _warehouseOperationNodeFactory.CreateWarehouseOperationNodes(RootNodes);
            var detector = new DependencyCycleDetector();
            // For example, with cycles A→B→A and C→D→C where only B is the validated object, just
            // the first is kept and Validate returns false.
            DependencyCycles = detector.DetectDependencyCycles(allOperationNodes).Where(dc => dc.Nodes.Any(NodeIsValidatingObject)).ToArray();
            return DependencyCycles.None();
        }

        protected abstract IWarehouseOperationNodes RootNodes { get; }
        
        /// <summary>
        /// Names a pipeline by its default-culture display name and a data script by its plain
        /// name.
        /// </summary>
        private class NodeNameVisitor : IWarehouseOperationVisitor<string>
        {
            public string Visit(Pipelines.IPipeline pipeline)
            {
                return pipeline.Name.Display.DefaultCultureValue;
            }

            public string Visit(Processing.Scripts.IDataScript dataScript)
            {
                return dataScript.Name;
            }
        }
    }
}
