/*
 * Tests pipeline deletion with dependents in two stages. First, the dependents provider and the
 * summary provider list what deleting a pipeline would affect. Then the delete command, with
 * DeleteDependents set, removes them through the dependent-objects deleter. Both stages share one
 * read-only model mock holding three pipelines, and a local helper builds each pipeline mock with
 * its loader dependencies and relationships.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Source;
using ObmeDor.UI.Commands;
using ObmeDor.UI.Helper.Dependencies;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources.Repository;
using ObmeDor.UI.Validation;
using Pelvazo.Text;
using Serilog;
using Xunit;

namespace ObmeDor.UI.Tests;

public class DeletePipelineDependentsTests
{
    [Fact]
    public void Deleting_a_pipeline_with_its_dependents_lists_and_deletes_the_pipelines_loading_from_it_and_the_relationships_pointing_at_it()
    {
        // Sales is deleted; Orders loads from Sales; Customers has a relationship to Sales.
        var sales = Pipeline("Sales");
        // Orders lists Sales among its loader dependencies, which is what makes it a dependent
        // pipeline.
        var orders = Pipeline("Orders", loadsFrom: sales.Object);
        // The relationship's primary key reference resolves to Sales, so it points at the pipeline
        // being deleted. The summary line names it together with Customers, the pipeline that
        // holds it.
        var toSales = Mock.Of<IRelationship>(r => r.Id == new RelationshipId(Guid.NewGuid()) && r.Name == new LocalizableString("Customer sales")
                                                  && r.PrimaryKeyReference == Mock.Of<IPipelineReference>(p => p.Resolve() == sales.Object && p.State.Name == "Sales"));
        var customers = Pipeline("Customers", relationships: toSales);
        // Process scripts and data sources are empty, so only pipelines can contribute dependents
        // here.
        var model = Mock.Of<IReadOnlyModel>(m => m.AllPipelines == new[] { sales.Object, orders.Object, customers.Object }
                                                && m.ProcessScripts == Array.Empty<IMutableProcessScript>()
                                                && m.DataSources == Array.Empty<IConfiguredDataSource>());
        var provider = new PipelineDependentsForDeletionProvider(model);

        var summary = new DependentsSummaryProvider().SummarizeDependents(provider.GetDependentsForDeletion(new[] { sales.Object.Id })).ToList();

        Assert.Equal(new[]
        {
            ModelText.DependentObject_Pipeline.FormatWith("Orders"),
            ModelText.DependentObject_Relationship.FormatWith("Customer sales", "Customers"),
        }, summary);

        var deleted = new List<string>();
        var repository = new Mock<IRepository>();
        // Each deletion is recorded by name in call order, so the final assertion checks both what
        // was deleted and the sequence.
        repository.Setup(r => r.Delete(It.IsAny<IPipeline>())).Callback<IPipeline>(p => deleted.Add(p.Name.Display.DefaultCultureValue));
        var mutator = new Mock<IPipelineRelationshipMutator>();
        // The relationship deletion is recorded under its own name, so it can be told apart from
        // pipeline deletions in the same list.
        mutator.Setup(m => m.DeleteRelationship(customers.Object, toSales.Id)).Callback(() => deleted.Add("Customer sales"));
        var deleter = new DependentObjectsDeleter(repository.Object, mutator.Object, Mock.Of<IRemoveColumnsCascader>(), Mock.Of<IDeleteStepUpdater>());

        new DeletePipelineCommand(model, repository.Object, new ValidationRunner(Mock.Of<IViewStateValidationManager>(), Mock.Of<ILogger>()), provider, deleter)
            { PipelineIds = new[] { sales.Object.Id }, DeleteDependents = true }.Execute();

        // The relationship is deleted first, then the dependent pipeline, then the chosen pipeline
        // itself.
        Assert.Equal(new[] { "Customer sales", "Orders", "Sales" }, deleted);
    }

    /// <summary>
    /// Builds a mock with only the members set up that the provider and deleter are given here. The
    /// pipeline loads from loadsFrom when one is passed, otherwise from nothing, and it has no
    /// steps.
    /// </summary>
    private static Mock<IPipeline> Pipeline(string name, IPipeline loadsFrom = null, params IRelationship[] relationships)
    {
        var pipeline = new Mock<IPipeline>();
        pipeline.Setup(p => p.Id).Returns(new DomainObjectId(Guid.NewGuid()));
        pipeline.Setup(p => p.Name).Returns(Mock.Of<IPipelineName>(n => n.Display == new LocalizableString(name)));
        // Setting up Loader.Dependencies through the chain lets Moq create the intermediate Loader
        // mock automatically.
        pipeline.Setup(p => p.Loader.Dependencies).Returns(loadsFrom == null ? Array.Empty<IPipeline>() : new[] { loadsFrom });
        pipeline.Setup(p => p.AllRelationships).Returns(relationships);
        pipeline.Setup(p => p.ManyToManyRelationships).Returns(Array.Empty<IManyToManyRelationship>());
        pipeline.Setup(p => p.ReferenceRelationships).Returns(Array.Empty<IReferenceRelationship>());
        pipeline.Setup(p => p.Steps).Returns(Array.Empty<IStep>());
        return pipeline;
    }
}
