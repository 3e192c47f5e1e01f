/*
 * Turns the exception of a source materialization job into one message node for the job tree. A
 * DuplicateKeyException becomes an error message that names the job's key columns by their
 * database names, joined with ", ", next to the exception text. Any other exception is wrapped in
 * a plain exception node under the parent id. GetKeys supplies the key column ids for each kind of
 * materialize job.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Models;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Text;

namespace ObmeDor.UI.Models.Jobs
{
    public static class MaterializationJobViewModelHelper
    {
        public static IJobMessageViewModelTreeNode CreateErrorJobViewModel(this IMaterializeSourceJob job, string parentId,
            Exception parentJobException)
        {
            switch (parentJobException)
            {
                case DuplicateKeyException duplicateKeyException:
                    {
                        var stagingSchema = job.Pipeline.Loader.StagingSchema;
                        // Each key id is looked up in the loader's staging schema; Single throws
                        // if no column or more than one column has that id.
                        var commaDelimitedKeys = job.GetKeys().Select(k => stagingSchema.Columns.Single(c => c.Id == k).Name.Database.Value);
                        // The message id is the parent id with "DuplicateKeysException" appended.
                        return new JobMessageViewModel($"{parentId}DuplicateKeysException",
                            new JobMessage(JobMessageType.Error, ProcessingJobText.MaterializeSourceDuplicateKey.FormatWith(
                                    commaDelimitedKeys.Join(", "), duplicateKeyException.Message)));

                    }

                default:
                    return new JobExceptionViewModel(parentJobException, parentId);
            }
        }

        private static IEnumerable<ColumnId> GetKeys(this IMaterializeSourceJob job)
        {
            // A table materialization job carries its own keys; the SQL, date-settings and
            // data-entry jobs take them from their pipeline's loader.
            return job.Match(materializeTableJob => materializeTableJob.Keys,
                materializeSqlJob => materializeSqlJob.Pipeline.Loader.Keys,
                materializeDateSettingsJob => materializeDateSettingsJob.Pipeline.Loader.Keys,
                materializeDataEntryJob => materializeDataEntryJob.Pipeline.Loader.Keys);
        }
    }
}
