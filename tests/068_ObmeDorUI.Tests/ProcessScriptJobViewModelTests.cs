/*
 * Checks that the view model factory, given a process script job holding exactly one statement
 * job, shows that statement's messages on the script's own node and makes no child node. The job
 * is built by hand and never run, so its state stays pending and it has no elapsed time. The
 * private script stub supplies a name and a fresh script id, and every other member is null or
 * false.
 */
using System.Globalization;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Models.Jobs.Processing;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;
using Xunit;

namespace ObmeDor.UI.Tests;

public class ProcessScriptJobViewModelTests
{
    [Fact]
    public void A_one_statement_script_shows_that_statements_messages_on_its_own_node()
    {
        var statement = new ProcessScriptStatementJob(1, null, false, null);
        // The message is added straight to the statement job, so nothing has to execute to produce
        // it.
        statement.AddMessage("3 rows affected");
        var job = new ProcessScriptJob<IProcessScript>(new IProcessScriptStatementJob[] { statement }, JobErrorBehavior.Fail, new Script());

        // The invariant culture keeps the time formatter's output independent of the machine
        // running the test.
        var viewModel = new ProcessScriptJobViewModelFactory(new HumanReadableTimeFormatter(CultureInfo.InvariantCulture)).CreateViewModel(job);

        Assert.Empty(viewModel.ChildJobs);
        // The message sits on the script's node because there is no child node to carry it.
        Assert.Equal("3 rows affected", Assert.IsType<JobMessageViewModel>(Assert.Single(viewModel.Messages)).Message);
        Assert.Equal(JobStateViewModel.Pending, viewModel.State);
        Assert.Null(viewModel.ElapsedTime);
    }

    private class Script : IProcessScript
    {
        public DomainObjectId Id => null;
        public string Name => "Refresh totals";
        public SqlStatement Statement => null;
        public ProcessScriptId ProcessScriptId { get; } = new ProcessScriptId();
        public bool ShowInLog => false;
    }
}
