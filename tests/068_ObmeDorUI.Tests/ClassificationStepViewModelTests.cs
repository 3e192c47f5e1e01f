/*
 * Tests the classification step in both directions. One test turns domain rules into view models
 * through the step view model factory resolved from the plug-in container. The other two turn
 * client JSON into domain rules through the rule commands. Each test builds a pipeline mock whose
 * indexer returns a real ClassificationStep with a Region/Amount input schema. The factory and the
 * commands find the step by id and read or change its real settings, which the assertions then
 * inspect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Moq;
using Newtonsoft.Json;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.UI.Commands;
using ObmeDor.UI.Commands.Pipeline.Step;
using ObmeDor.UI.Models.Step;
using ObmeDor.UI.Models.Step.Classification;
using ObmeDor.UI.Modules;
using ObmeDor.UI.Validation;
using Pelvazo.DependencyInjection.Autofac;
using Serilog;
using Xunit;

namespace ObmeDor.UI.Tests;

public class ClassificationStepViewModelTests
{
    /// <summary>
    /// Region is a string column and Amount an integer column. Both rule clauses refer to them, and
    /// the JSON column ids are matched against this schema.
    /// </summary>
    private static readonly IColumn Region = new Column(new ColumnId("Region"), new DisplayName("Region"), StringDataType.Default);
    private static readonly IColumn Amount = new Column(new ColumnId("Amount"), new DisplayName("Amount"), new IntegerDataType());

    // The step editor asks the factory the program registers for the view model of a pipeline's step: a classification
    // step shows its rules, a Matches pattern as text ('*' any run) and nested groups with their operators.
    [Fact]
    public void The_registered_step_view_model_factory_shows_a_classification_steps_rules()
    {
        var ruleId = Guid.NewGuid();
        // The rule is an And group with two children. The first is a Matches on Region whose
        // pieces are "No", any run and "th". The second is a nested Or group holding a GreaterThan
        // on Amount against "100". The boolean passed to each clause shows up as Not in the view
        // model: false for the Matches, true for the GreaterThan.
        var (pipeline, step) = PipelineWithClassificationStep(new ClassificationRule(
            new ClassificationClauseGroup(new ClassificationClause[]
            {
                new Matches(new LocalColumnReference(Region), false, new MatchCondition[] { MatchCondition.StringCondition("No"), MatchCondition.ZeroOrMoreCharacters, MatchCondition.StringCondition("th") }),
                new ClassificationClauseGroup(new ClassificationClause[] { new GreaterThan(new LocalColumnReference(Amount), true, "100") }, LogicalOperator.Or),
            }, LogicalOperator.And),
            "Northern", ruleId));

        // The factory is resolved from the built container, so its registration is exercised too;
        // CreateModel gets the pipeline, a read-only model mock and the step id.
        var viewModel = PluginContainer().Build().Resolve<StepViewModelFactory>().CreateModel(pipeline, Mock.Of<IReadOnlyModel>(), step.Id);

        var rule = Assert.IsType<ClassificationStepViewModel>(viewModel).Rules.Single();
        // Comparing tuples checks several properties in one assertion, with the expected values
        // given in the same order as the actual ones.
        Assert.Equal(("Northern", ruleId, LogicalOperator.And), (rule.Label, rule.Id, rule.Condition.Operator));
        var matches = rule.Condition.Children[0].Column!;
        // The pieces "No", zero-or-more characters and "th" come back as the single text "No*th",
        // and Not keeps the clause's false.
        Assert.Equal(("Region", "Region", "No*th", false, ClassificationClauseType.Matches),
            (matches.ColumnId, matches.ColumnLastKnownName, matches.Value, matches.Not, matches.ClassificationClauseType));
        // The second child is a nested group, so its Children are set and its Column is not used.
        var group = rule.Condition.Children[1].Children!;
        Assert.Equal(LogicalOperator.Or, group.Operator);
        Assert.Equal(("Amount", "100", true, ClassificationClauseType.GreaterThan),
            (group.Children[0].Column!.ColumnId, group.Children[0].Column!.Value, group.Children[0].Column!.Not, group.Children[0].Column!.ClassificationClauseType));
    }

    // The client sends the edited rules back as JSON: the command replaces the step's rules with them, parsing a
    // Matches pattern into its pieces and resolving the columns in the step's input schema.
    [Fact]
    public void Updating_all_rules_replaces_the_steps_rules_with_the_ones_the_client_sends()
    {
        var (pipeline, step) = PipelineWithClassificationStep(new ClassificationRule(new ClassificationClauseGroup(Array.Empty<ClassificationClause>(), LogicalOperator.And), "Old", Guid.NewGuid()));
        var ruleId = Guid.NewGuid();
        // The command gets a real match-condition parser and a validation runner built on mocks;
        // StepId decides which step the pipeline indexer returns.
        var command = new UpdateClassificationStepAllRulesCommand(pipeline, new ClassificationMatchConditionParser(),
            new ValidationRunner(Mock.Of<IViewStateValidationManager>(), Mock.Of<ILogger>())) { StepId = step.Id };
        // PopulateObject fills the command's properties from JSON, the way the client's request
        // would. The Matches value "N.rth*" is pattern text that the parser splits into pieces.
        JsonConvert.PopulateObject($@"{{ ""Rules"": [ {{ ""Label"": ""North"", ""Id"": ""{ruleId}"", ""Condition"": {{ ""Operator"": ""And"", ""Children"": [
            {{ ""Column"": {{ ""ColumnId"": ""Region"", ""ColumnLastKnownName"": ""Region"", ""Value"": ""N.rth*"", ""Not"": false, ""ClassificationClauseType"": ""Matches"" }} }} ] }} }} ] }}", command);

        command.Execute();

        // The old rule is gone and only the rule from the JSON remains, so the command replaces
        // the rules rather than appending.
        var rule = step.ClassificationSettings.Rules.Single();
        Assert.Equal(("North", ruleId), (rule.Label, rule.Id));
        var matches = Assert.IsType<Matches>(rule.Condition.Children.Single());
        Assert.Equal(new ColumnId("Region"), ((IColumnReference)matches.Column).ColumnId);
        // Match maps each parsed piece to text: the first function handles zero-or-more pieces,
        // the second handles the piece made from '.', and the third returns a literal's text.
        // "N.rth*" therefore gives N, ., rth and *, with '.' and '*' as their own pieces and
        // literal runs kept whole.
        Assert.Equal(new[] { "N", ".", "rth", "*" }, matches.Values.Select(v => v.Match(_ => "*", _ => ".", s => s)).ToArray());
    }

    // A rule the client adds keeps the operator of its top-level condition group.
    [Fact]
    public void An_added_rule_keeps_the_operator_of_its_condition_group()
    {
        // The existing rule uses And, so finding Or on the new rule shows that the command took
        // the operator from the JSON.
        var (pipeline, step) = PipelineWithClassificationStep(new ClassificationRule(new ClassificationClauseGroup(Array.Empty<ClassificationClause>(), LogicalOperator.And), "Old", Guid.NewGuid()));
        var command = new AddClassificationStepRuleCommand(pipeline, new ClassificationMatchConditionParser(),
            new ValidationRunner(Mock.Of<IViewStateValidationManager>(), Mock.Of<ILogger>())) { StepId = step.Id };
        JsonConvert.PopulateObject($@"{{ ""Label"": ""North or big"", ""Id"": ""{Guid.NewGuid()}"", ""Index"": 1, ""Condition"": {{ ""Operator"": ""Or"", ""Children"": [
            {{ ""Column"": {{ ""ColumnId"": ""Region"", ""ColumnLastKnownName"": ""Region"", ""Value"": ""North"", ""Not"": false, ""ClassificationClauseType"": ""Matches"" }} }},
            {{ ""Column"": {{ ""ColumnId"": ""Amount"", ""ColumnLastKnownName"": ""Amount"", ""Value"": ""100"", ""Not"": false, ""ClassificationClauseType"": ""GreaterThan"" }} }} ] }} }}", command);

        command.Execute();

        // The step now holds two rules, so the added rule is picked out by its label.
        Assert.Equal(LogicalOperator.Or, step.ClassificationSettings.Rules.Single(r => r.Label == "North or big").Condition.LogicalOperator);
    }

    /// <summary>
    /// Builds the step state with the given rule and wraps it in a ClassificationStep. The common
    /// implementation mock reports the same id, name and input schema as the state. The pipeline
    /// mock's indexer then returns that step for its id. Both are returned so a test can hand the
    /// pipeline to code and inspect the step afterwards.
    /// </summary>
    private static (IPipeline, ClassificationStep) PipelineWithClassificationStep(ClassificationRule rule)
    {
        var stepId = Guid.NewGuid();
        var schema = new PipelineTableSchema(new[] { Region, Amount });
        var state = new ClassificationStepState(stepId, "Classify", schema);
        state.ClassificationSettings.AddRule(rule);
        var step = new ClassificationStep(Mock.Of<ICommonStepImplementation>(c => c.Id == stepId && c.Name == "Classify" && c.InputSchema == schema), state);
        var pipeline = new Mock<IPipeline>();
        pipeline.Setup(p => p[stepId]).Returns(step);
        return (pipeline.Object, step);
    }

    // The portal's start (ModellerModuleContainerTests' container), with the portal's licensed features: unlicensed
    // (licence code stays unwritten).
    private static AutofacContainerBuilder PluginContainer()
    {
        var builder = ModellerModuleContainerTests.PluginContainer();
        // Autofac resolves the last registration for a service, so this instance, added after the
        // shared registrations, is the provider the container hands out.
        builder.RegisterInstance(Mock.Of<GarmeFen.Licensing.ILicensedFeaturesProvider>()).As<GarmeFen.Licensing.ILicensedFeaturesProvider>();
        return builder;
    }
}
