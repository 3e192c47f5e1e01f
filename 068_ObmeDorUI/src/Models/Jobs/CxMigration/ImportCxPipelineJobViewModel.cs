/*
 * Shows one imported Cx pipeline as a node that is identified and captioned by the schema and
 * table of the job's unsanitized table id. Each job message becomes a warning.
 */
using System;
using System.Collections.Generic;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Jobs.CxMigration;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.CxMigration;

internal class ImportCxPipelineJobViewModel(IImportCxPipelineJob job, ITimeFormatter timeFormatter = null) : JobViewModel(job, timeFormatter)
{
#pragma warning disable CA1308

    public override string Id
    {
        get
        {
            var tableIdentifier = TableIdentifier;

            // The full type name is followed by schema.table. For example, schema sales and table
            // orders give
            // ObmeDor.UI.Models.Jobs.CxMigration.ImportCxPipelineJobViewModelsales.orders, which
            // keeps sibling pipelines apart.
            return GetType()?.ToString() + tableIdentifier.Schema + "." + tableIdentifier.Table;
        }
    }

#pragma warning restore CA1308

    public override Enum Code => CxMigrationJobCode.ImportPipeline;

    /// <summary>
    /// There are two caption arguments, in order: the schema first, then the table.
    /// </summary>
    public override IStringFormatArguments CaptionArguments =>
        new StringFormatArguments(TableIdentifier.Schema).Add(TableIdentifier.Table);

    private VirtualTableId TableIdentifier => job.TableInformation.UnsanitizedTableId;

    public override IEnumerable<IJobMessageViewModelTreeNode> Messages
    {
        get
        {
            for (var i = 0; i < job.Messages.Count; i++)
            {
                // Each message Id is this node's Id plus the message index, so the messages of
                // different tables do not collide.
                yield return new JobMessageViewModel(Id + i, new JobMessage(JobMessageType.Warning, job.Messages[i]));
            }
        }
    }
}
