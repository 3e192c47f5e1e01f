/*
 * Builds the messages shown under a materialize-result job in the job tree. Its Id and Code come
 * from the wrapped job's pipeline, and Code reports either materializing or deleting the result
 * table depending on ShouldMaterialize. Messages is produced lazily on each enumeration. Load
 * statistics appear only after the job has left the Initial state and only when the pipeline
 * materializes. Any warehouse exception is appended last, turned into a specific error for
 * duplicate or null keys, or into a generic exception node otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Text;

namespace ObmeDor.UI.Models.Jobs
{
    public class MaterializeResultJobViewModel : JobViewModel
    {
        private readonly IMaterializeResultJob _materializeResultJob;

        /// <summary>
        /// When the pipeline id is null, ?. yields null and string concatenation treats it as
        /// empty, so Id falls back to the runtime type name alone.
        /// </summary>
        public override string Id => GetType() + _materializeResultJob.Pipeline.Id?.ToString();

        public override Enum Code => _materializeResultJob.Pipeline.ShouldMaterialize
            ? ProcessModelJobCode.MaterializeResult
            : ProcessModelJobCode.DeleteResultTable;

        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                // Statistics are skipped while the job is still Initial or when the pipeline
                // deletes rather than materializes; the exception check at the end runs in every
                // state.
                if(_materializeResultJob.State != JobState.Initial && _materializeResultJob.Pipeline.ShouldMaterialize)
                {
                    var materializeInfo = _materializeResultJob.MaterializeInfo;
                    if(materializeInfo.IncrementalLoad)
                    {
                        // Incremental and full load are exclusive: a true IncrementalLoad hides
                        // any FullLoadReason. Both branches use the same "IncrementalLoad" key, so
                        // at most one load-kind node appears. With neither set, no load-kind
                        // message is produced.
                        yield return new JobMessageViewModel("IncrementalLoad" + Id,
                            new JobMessage(JobMessageType.Information, ProcessingJobText.WarehouseIncrementalLoad));
                    }
                    else if(materializeInfo.FullLoadReason != null)
                    {
                        yield return new JobMessageViewModel("IncrementalLoad" + Id,
                            new JobMessage(JobMessageType.Information,
                                ProcessingJobText.WarehouseFullLoad.FormatWith(materializeInfo.FullLoadReason.ReasonText)));
                    }

                    // Only null counts are skipped, so a count of 0 still produces a message
                    // showing zero rows.
                    if(materializeInfo.IncrementalCandidateRows != null)
                    {
                        yield return new JobMessageViewModel("RowsCopied" + Id,
                            new JobMessage(JobMessageType.Information,
                                ProcessingJobText.RowsCopiedToTempTable.FormatWith(materializeInfo.IncrementalCandidateRows.Value)));
                    }

                    // Updated rows take precedence: when IncrementalUpdatedRows has a value,
                    // IncrementalAddedRows is not shown, even if it is also set. Both branches
                    // share the "RowsUpdated" key.
                    if(materializeInfo.IncrementalUpdatedRows != null)
                    {
                        yield return new JobMessageViewModel("RowsUpdated" + Id,
                            new JobMessage(JobMessageType.Information,
                                ProcessingJobText.RowsUpdated.FormatWith(materializeInfo.IncrementalUpdatedRows.Value)));
                    }
                    else if(materializeInfo.IncrementalAddedRows != null)
                    {
                        yield return new JobMessageViewModel("RowsUpdated" + Id,
                            new JobMessage(JobMessageType.Information,
                                ProcessingJobText.RowsUpdatedAddOnly.FormatWith(materializeInfo.IncrementalAddedRows.Value)));
                    }

                    if(materializeInfo.IncrementalDeletedRows != null)
                    {
                        yield return new JobMessageViewModel("RowsDeleted" + Id,
                            new JobMessage(JobMessageType.Information,
                                ProcessingJobText.RowsDeleted.FormatWith(materializeInfo.IncrementalDeletedRows.Value)));
                    }
                }

                if(_materializeResultJob.WarehouseException != null)
                {
                    yield return CreateExceptionLogMessage(_materializeResultJob.WarehouseException);
                }
            }
        }

        /// <summary>
        /// The switch matches the exception's runtime type in order. Duplicate-key and
        /// null-key-column exceptions get tailored error text, and every other warehouse exception
        /// falls through to default.
        /// </summary>
        private IJobMessageViewModelTreeNode CreateExceptionLogMessage(
            ObmeDor.Core.Warehouse.WarehouseException exception)
        {
            switch(exception)
            {
                case Modeller.Core.DomainModel.Processing.DuplicateKeyException _:
                    var resultSchema = _materializeResultJob.Pipeline.Schema;
                    // Each pipeline key is looked up in the result schema, and ?. gives null for a
                    // key the schema returns null for. The resulting names are joined with ", "
                    // and formatted together with the exception message.
                    var keyNames = _materializeResultJob.Pipeline.Keys.Select(k => resultSchema[k]?.Name.Display).NotNull();
                    return new JobMessageViewModel(Id + "DuplicateKeysException",
                        new JobMessage(JobMessageType.Error,
                            ProcessingJobText.MaterializeResultDuplicateKey.FormatWith(keyNames.Join(", "),
                                exception.Message)));
                case Core.DomainModel.Processing.NullValueInWarehouseKeyColumnException nullValue:
                    return new JobMessageViewModel(Id + "NullValueInWarehouseKeyColumnException",
                        new JobMessage(JobMessageType.Error,
                            ProcessingJobText.MaterializeResultNullValueInWarehouseKeyColumn.FormatWith(nullValue.ColumnName
                            )));
                // Any other warehouse exception becomes a generic exception node keyed by this
                // job's Id.
                default:
                    return new JobExceptionViewModel(exception, Id);
            }
        }
    }
}
