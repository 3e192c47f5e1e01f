/*
 * Holds a classification step's state as a record and adds classification settings to the base
 * step state. The short constructor starts with a column named Classification of the default
 * string type, a new column id and no rules.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    /// <summary>
    /// <para>
    ///     This record is used to hold the state of the ClassificationStep.
    /// </para>
    /// <para>
    ///     Rather than use constructor arguments it is better to use "With" expressions.
    /// </para>
    /// </summary>
    /// See <a href="https://learn.microsoft.com/dotnet/csharp/language-reference/operators/with-expression">'with' expression</a>>
    public record ClassificationStepState : StepState
    {
        public ClassificationStepState(Guid id, string name, IPipelineTableSchema inputSchema)
            : base(id, name, inputSchema)
        {
            // Each call creates a new ColumnId, so two states built this way get different output
            // column ids.
            _classificationSettings = new ClassificationSettings(
                new ClassificationColumnSettings(ColumnId.New(), new DatabaseObjectName(new DisplayName("Classification")), StringDataType.Default),
                Enumerable.Empty< ClassificationRule>());
        }

        public ClassificationStepState(
            Guid id, string name,
            CalculationTransformSettings calculationTransformSettings,
            LookupTransformSettings lookupTransformSettings,
            UnmapTransformSettings unmapTransformSettings,
            FilterSettings filterSettings,
            IMutablePipelineTableSchema inputSchema,
            IStepDataInfo dataInfo,
            IColumnNotes columnNotes,
            ClassificationSettings classificationSettings)
            : base(id, name, calculationTransformSettings, lookupTransformSettings, unmapTransformSettings, filterSettings, inputSchema, dataInfo, columnNotes)
        {
            _classificationSettings = classificationSettings;
        }

        public ClassificationSettings ClassificationSettings => _classificationSettings;

        /// <summary>
        /// Extends the record's printed form. The comma is added only when the base printed
        /// members, and returning true tells callers that members were written.
        /// </summary>
        protected override bool PrintMembers(System.Text.StringBuilder builder)
        {
            if (base.PrintMembers(builder))
            {
                builder.Append(", ");
            }
            builder.Append($"ClassificationSettings = {ClassificationSettings}");
            return true;
        }

        /// <summary>
        /// A with-expression copies this reference, so a copied state shares the same
        /// ClassificationSettings object and rule edits show in both. Record equality compares it
        /// by reference, since ClassificationSettings does not override Equals.
        /// </summary>
        private readonly ClassificationSettings _classificationSettings;
    }

    /// <summary>
    /// Describes the classification output column; OutputColumnId is init-only, while Name and
    /// DataType can be reassigned on an existing instance.
    /// </summary>
    public record ClassificationColumnSettings : ICreatingOutputColumnSettings
    {
        public ClassificationColumnSettings(ColumnId OutputColumnId, IDatabaseObjectName Name, DataType DataType)
        {
            this.OutputColumnId = OutputColumnId;
            this.DataType = DataType;
            this.Name = Name;
        }

        public ColumnId OutputColumnId { get; init; }

        public DataType DataType { get; set; }
        
        public IDatabaseObjectName Name { get; set; }

        /// <summary>
        /// Hand-written deconstruction in id, name, type order, matching the constructor's
        /// parameter order.
        /// </summary>
        public void Deconstruct(out ColumnId OutputColumnId, out IDatabaseObjectName Name, out DataType DataType)
        {
            OutputColumnId = this.OutputColumnId;
            Name = this.Name;
            DataType = this.DataType;
        }
    }
}
