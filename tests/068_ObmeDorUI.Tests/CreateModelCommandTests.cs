/*
 * Runs model creation end to end. The wizard command only puts the module names into a runner
 * config and hands it to the background runner. The test captures that config and then runs
 * CreateModelRunner with it directly. The job factory is built from real job classes around mocks,
 * and those mocks write into one shared call list. The final assertion checks the order of those
 * calls. Solution import is a lazy value that throws, so the test fails if creating an empty model
 * ever reaches it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Licensing;
using Moq;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Date;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Factories;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.UI.Commands;
using ObmeDor.UI.Controllers.Helper.ModelCreation;
using ObmeDor.UI.Controllers.Helper.Solution;
using ObmeDor.UI.Helper.Warehouse;
using ObmeDor.UI.ModelSecurity.RoleMember;
using ObmeDor.UI.Models.Jobs.Processing;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.Repository;
using ObmeDor.UI.Validation;
using ObmeDor.UICore;
using Pelvazo.Web.Core;
using Xunit;

namespace ObmeDor.UI.Tests;

public class CreateModelCommandTests
{
    [Fact]
    public async Task The_wizard_command_saves_the_model_then_its_data_source_and_adds_the_first_pipeline_a_date_pipeline()
    {
        // Resource's constructor reads only the type's schema version.
        ResourceTypeInfoManager.Instance = Mock.Of<IResourceTypeInfoManager>(m => m.GetTypeInfo(It.IsAny<Type>()) == new NullResourceTypeInfo());
        // Every recording callback appends to this one list, so its order is the order in which
        // the jobs reached their mocks.
        var calls = new List<string>();
        var wizard = new ModelWizardResource { DataSourceResource = new DataSourceResource() };
        var resources = new Mock<IResourceRepository>();
        // Each resource saved through the repository is recorded as "save" plus its runtime type
        // name. The wizard's data source, for example, shows up as "save DataSourceResource".
        resources.Setup(r => r.SaveOrCreate(It.IsAny<Resource>(), It.IsAny<ResourceRevision>()))
            .Callback<Resource, ResourceRevision>((r, _) => calls.Add("save " + r.GetType().Name));
        var saveModel = new Mock<ISaveWizardModelJob>();
        saveModel.Setup(j => j.RunAsync(It.IsAny<Serilog.ILogger>(), It.IsAny<CancellationToken>()))
            .Callback(() => calls.Add("save model")).Returns(Task.CompletedTask);
        // Context() returns a disposable mock, so the jobs that take this context get an object
        // they can dispose.
        var context = Mock.Of<IThreadWebContext>(c => c.Context() == Mock.Of<IDisposable>());

        // The model has no date pipeline yet: the wizard makes the first one, adds it and saves it.
        var model = new Mock<IModel>();
        var datePipeline = Mock.Of<IPipeline<IFromDateSettingsLoader>>();
        model.Setup(m => m.AddPipeline(datePipeline)).Callback(() => calls.Add("add date pipeline"));
        var datePipelineFactory = new Mock<IDatePipelineFactory>();
        // The factory returns the date pipeline only for a name whose default culture value is
        // "Date"; any other name gets the loose mock's default.
        datePipelineFactory.Setup(f => f.CreatePipeline(It.Is<LocalizableString>(n => n.DefaultCultureValue == "Date"), It.IsAny<DateSettings>()))
            .Returns(datePipeline);
        var repository = new Mock<IRepository>();
        repository.Setup(r => r.SaveOrCreate(datePipeline, default)).Callback(() => calls.Add("save date pipeline"));
        // The date pipelines provider returns no date pipelines, so the job has to create, add and
        // save the first one.
        var dateJob = new DatePipelineResourceInitializationJob(model.Object, repository.Object, datePipelineFactory.Object,
            Mock.Of<IDatePipelineConfigurator>(), Mock.Of<IDatePipelinesProvider>(p => p.GetDatePipelines(It.IsAny<IReadOnlyModel>()) == Enumerable.Empty<IPipeline<IFromDateSettingsLoader>>()),
            context);

        // CallBase runs InitializeModelCollationJob's own code for its virtual members instead of
        // mocking them.
        var collationJob = new Mock<InitializeModelCollationJob> { CallBase = true };
        var validationJob = Mock.Of<IInitializeModelValidationJob>();
        var jobFactory = new InitializeModelJobFactory(
            Mock.Of<IInitializeModelCollationJobFactory>(f => f.Create() == collationJob.Object),
            saveModel.Object,
            new CreateWarehouseAndCubeJob(validationJob, new CreateCubeJob(Mock.Of<ICubeConnectionProvider>(), Mock.Of<IReadOnlyDatabaseOwner>()), Mock.Of<ICreateWarehouseJob>()),
            new InitializeEmptyModelJobFactory(wizard, dateJob, new Lazy<IImportSolutionJobFactory>(() => throw new InvalidOperationException("no solution")),
                new CreateDefaultRolesJob(Mock.Of<IPelvazoUsersModelRoleCreator>(c => c.CreateOrUpdate(It.IsAny<CancellationToken>()) == Task.CompletedTask), context),
                new SaveDataSourceJob(resources.Object, wizard, context), null!, Mock.Of<ILicensedFeaturesProvider>()));

        // The command hands the modules to the background runner; the runner builds and runs the creation job.
        CreateModelRunnerConfig? config = null;
        var background = new Mock<IModellerViewScopedBackgroundRunner>();
        // The callback keeps the config the command builds; the boolean argument is ignored.
        background.Setup(b => b.Run<CreateModelRunner, CreateModelRunnerConfig>(It.IsAny<CreateModelRunnerConfig>(), It.IsAny<bool>()))
            .Callback<CreateModelRunnerConfig, bool>((c, _) => config = c);
        new CreateModelCommand(background.Object, Mock.Of<IViewStateValidationManager>()) { ModuleNames = new[] { "Sales" }, DispatchId = "wizard" }.Execute();
        // The config carries the module names the command was given, and this same config is then
        // passed to the runner.
        Assert.Equal(new[] { "Sales" }, config!.ModuleNames);

        // The job state messenger's task is already complete, so awaiting Run waits only for the
        // creation job itself.
        await new CreateModelRunner(jobFactory, Mock.Of<IProcessScriptJobViewModelFactory>(), Mock.Of<IValidationMessageProvider>(),
            Mock.Of<IJobStateMessenger>(m => m.MessageChangesUntilFinished(It.IsAny<IJobProgressTask<object>>()) == Task.CompletedTask)).Run(config);

        // Only the mocks with recording callbacks appear in the list, so the collation,
        // validation, cube, warehouse and role jobs add nothing to it.
        Assert.Equal(new[] { "save model", "save DataSourceResource", "add date pipeline", "save date pipeline" }, calls);
    }
}
