/*
 * Shared base for classification-step commands. It resolves the target step by StepId from the
 * pipeline, runs the subclass's ExecuteValidated inside the validation runner, and converts clause
 * view models into domain clauses. Subclasses override only ExecuteValidated and call
 * FromViewModel on each child of a rule's top-level group. FromViewModel recurses through nested
 * groups and resolves column clauses against the step's current input schema.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.Step.Classification;
using ObmeDor.UICommon.Validation;
using Pelvazo.Text;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Commands;
using Equal = ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification.Equal;
using GreaterThan = ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification.GreaterThan;
using GreaterThanOrEqual = ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification.GreaterThanOrEqual;
using LessThan = ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification.LessThan;
using LessThanOrEqual = ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification.LessThanOrEqual;
using Matches = ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification.Matches;

namespace ObmeDor.UI.Commands.Pipeline.Step
{
    public abstract class ClassificationStepCommand : ICommand
    {
        private readonly IPipeline _pipeline;
        private readonly IClassificationMatchConditionParser _classificationMatchConditionParser;
        private readonly IValidationRunner _validationRunner;

        protected ClassificationStepCommand(IPipeline pipeline, IClassificationMatchConditionParser classificationMatchConditionParser, IValidationRunner validationRunner)
        {
            _pipeline = pipeline;
            _classificationMatchConditionParser = classificationMatchConditionParser;
            _validationRunner = validationRunner;
        }

        public Guid StepId { get; set; }

        /// <summary>
        /// The cast throws InvalidCastException if the step with StepId is not a classification
        /// step. Each access looks the step up in the pipeline again rather than caching it.
        /// </summary>
        protected IClassificationStep Step => (IClassificationStep) _pipeline[StepId];

        public void Execute()
        {
            // ExecuteValidated is invoked only from here, so every subclass's rule change is
            // wrapped by the validation runner.
            _validationRunner.RunAndValidate(ExecuteValidated);
        }

        public void Revert()
        {
            throw new NotImplementedException();
        }

        protected abstract void ExecuteValidated();

        /// <summary>
        /// Match picks the group branch or the column branch from the view model's case. Groups
        /// recurse into their children and convert their operator with ConvertByName. Column
        /// clauses become one comparison per ClassificationClauseType, each built from a column
        /// reference, the Not flag and the Value.
        /// </summary>
        protected ClassificationClause FromViewModel(ClassificationClauseViewModel clause)
        {
            return clause.Match<ClassificationClause>(
            group => new ClassificationClauseGroup(
                group.Children.Select(FromViewModel).ToList(),
                group.Operator.ConvertByName<LogicalOperator>()),
            column =>
            {
                ClassificationClause result;
                switch (column.ClassificationClauseType)
                {
                    case ClassificationClauseType.Equals:
                        result = new Equal(ToColumnReference(column.ColumnId, column.ColumnLastKnownName), column.Not,
                            column.Value);
                        break;
                    case ClassificationClauseType.GreaterThanOrEqual:
                        result = new GreaterThanOrEqual(ToColumnReference(column.ColumnId, column.ColumnLastKnownName),
                            column.Not, column.Value);
                        break;
                    case ClassificationClauseType.GreaterThan:
                        result = new GreaterThan(ToColumnReference(column.ColumnId, column.ColumnLastKnownName),
                            column.Not, column.Value);
                        break;
                    case ClassificationClauseType.LessThanOrEqual:
                        result = new LessThanOrEqual(ToColumnReference(column.ColumnId, column.ColumnLastKnownName),
                            column.Not, column.Value);
                        break;
                    case ClassificationClauseType.LessThan:
                        result = new LessThan(ToColumnReference(column.ColumnId, column.ColumnLastKnownName), column.Not,
                            column.Value);
                        break;
                    // Only Matches parses Value, turning a wildcard string such as "a*" into match
                    // conditions through the injected parser. The other clause types keep Value as
                    // given.
                    case ClassificationClauseType.Matches:
                        result = new Matches(ToColumnReference(column.ColumnId, column.ColumnLastKnownName),
                            column.Not, _classificationMatchConditionParser.ParseMatchString(column.Value));
                        break;
                    // A clause type outside the six handled cases throws, which aborts conversion
                    // of the whole rule.
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                return result;
            });
        }

        /// <summary>
        /// Looks the column up by id in the step's current input schema and wraps it when found.
        /// When that yields null, a reference is built from the id and the last known name instead,
        /// so clauses naming columns absent from the schema still convert.
        /// </summary>
        private ILocalColumnReference ToColumnReference(string columnId, string lastKnownName)
        {
            return Step.InputSchema[new ColumnId(columnId)]
                       .Safe(c => new LocalColumnReference(c))
                   ?? new LocalColumnReference(new ColumnId(columnId), new(lastKnownName), new(columnId));
        }
    }
}
