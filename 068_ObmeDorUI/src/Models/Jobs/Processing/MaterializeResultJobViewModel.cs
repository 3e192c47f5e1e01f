/*
 * Turns a result materialization job into a job-tree node whose code and messages depend on the
 * pipeline's derived warehouse materialization mode. Code maps View to a validation code and maps
 * the table and change-tracking modes to the materialize code. Messages is an iterator. Once the
 * job has left Pending, it reports the load kind and row counts from the job's materialize info
 * for every mode except View. In any state it ends with a message for the warehouse exception, if
 * one is set. CreateExceptionLogMessage gives the two key-related exception types their own texts
 * and falls back to a generic exception view for the rest.
 */
using NodaTime;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Warehouse;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Text;
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.Processing
{
    public class MaterializeResultJobViewModel : JobViewModel
    {
        private readonly IMaterializeResultJob _job;

        public MaterializeResultJobViewModel(IMaterializeResultJob job, ITimeFormatter timeFormatter)
            : base(job, timeFormatter)
        {
            _job = job;
        }

        public override string Id => this.GetType().ToString() + this._job.Pipeline.Id;

        public override Enum Code
        {
            get
            {
                // The mode is derived on every read, and any mode not listed throws an
                // ArgumentOutOfRangeException whose parameter name is the plain text
                // GetDerivedMaterializationMode.
                switch (this._job.Pipeline.GetDerivedMaterializationMode())
                {
                    case WarehouseMaterializationMode.Table:
                    case WarehouseMaterializationMode.TableOptimizedForReporting:
                        return ProcessModelJobCode.MaterializeResult;
                    case WarehouseMaterializationMode.View:
                        return ProcessModelJobCode.ValidateResult;
                    case WarehouseMaterializationMode.TrackChanges:
                        return ProcessModelJobCode.MaterializeResult;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(this._job.Pipeline.GetDerivedMaterializationMode));
                }
            }
        }

        /// <summary>
        /// Because this getter uses yield, nothing runs until the sequence is enumerated, and each
        /// enumeration reads the job again, so an unknown mode throws while the messages are
        /// walked, not when the property is read.
        /// </summary>
        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                // ReSharper disable once PossibleNullReferenceException
                if (this._job.State != JobState.Pending)
                {
                    // Load and row messages are skipped while the job is Pending, and View mode
                    // adds none in any state.
                    switch (this._job.Pipeline.GetDerivedMaterializationMode())
                    {
                        case WarehouseMaterializationMode.View:
                            break;
                        case WarehouseMaterializationMode.TrackChanges:
                            // The TrackChanges and table branches run the same steps; they need
                            // different variable names because locals declared in one switch
                            // section share scope with the whole switch block.
                            var incrementalResult = this._job.MaterializeInfo;
                            // Incremental and full load exclude each other, so both use the
                            // IncrementalLoad id; a full load without a reason gives no load
                            // message at all.
                            if (incrementalResult.IncrementalLoad)
                            {
                                yield return new JobMessageViewModel("IncrementalLoad" + Id, new JobMessage(JobMessageType.Information, ProcessingJobText.WarehouseIncrementalLoad));
                            }
                            else if (incrementalResult.FullLoadReason != null)
                            {
                                yield return new JobMessageViewModel("IncrementalLoad" + Id, new JobMessage(JobMessageType.Information, ProcessingJobText.WarehouseFullLoad.FormatWith(incrementalResult.FullLoadReason.ReasonText)));
                            }
                            // Each count is reported only when its nullable value is set; for
                            // example, 120 candidate rows give one RowsCopied message formatted
                            // with 120.
                            if (incrementalResult.IncrementalCandidateRows != null)
                            {
                                yield return new JobMessageViewModel("RowsCopied" + Id, new JobMessage(JobMessageType.Information, ProcessingJobText.RowsCopiedToTempTable.FormatWith(incrementalResult.IncrementalCandidateRows.Value)));
                            }
                            // Updated rows win over added rows: with 5 updated and 7 added, only
                            // the updated text appears, which lets both cases share the
                            // RowsUpdated id.
                            if (incrementalResult.IncrementalUpdatedRows != null)
                            {
                                yield return new JobMessageViewModel("RowsUpdated" + Id, new JobMessage(JobMessageType.Information, ProcessingJobText.RowsUpdated.FormatWith(incrementalResult.IncrementalUpdatedRows.Value)));
                            }
                            else if (incrementalResult.IncrementalAddedRows != null)
                            {
                                yield return new JobMessageViewModel("RowsUpdated" + Id, new JobMessage(JobMessageType.Information, ProcessingJobText.RowsUpdatedAddOnly.FormatWith(incrementalResult.IncrementalAddedRows.Value)));
                            }
                            if (incrementalResult.IncrementalDeletedRows != null)
                            {
                                yield return new JobMessageViewModel("RowsDeleted" + Id, new JobMessage(JobMessageType.Information, ProcessingJobText.RowsDeleted.FormatWith(incrementalResult.IncrementalDeletedRows.Value)));
                            }
                            break;
                        case WarehouseMaterializationMode.Table:
                        case WarehouseMaterializationMode.TableOptimizedForReporting:
                            var materializeResult = this._job.MaterializeInfo;
                            if (materializeResult.IncrementalLoad)
                            {
                                yield return new JobMessageViewModel("IncrementalLoad" + Id, new JobMessage(JobMessageType.Information, ProcessingJobText.WarehouseIncrementalLoad));
                            }
                            else if (materializeResult.FullLoadReason != null)
                            {
                                yield return new JobMessageViewModel("IncrementalLoad" + Id, new JobMessage(JobMessageType.Information, ProcessingJobText.WarehouseFullLoad.FormatWith(materializeResult.FullLoadReason.ReasonText)));
                            }
                            if (materializeResult.IncrementalCandidateRows != null)
                            {
                                yield return new JobMessageViewModel("RowsCopied" + Id, new JobMessage(JobMessageType.Information, ProcessingJobText.RowsCopiedToTempTable.FormatWith(materializeResult.IncrementalCandidateRows.Value)));
                            }
                            if (materializeResult.IncrementalUpdatedRows != null)
                            {
                                yield return new JobMessageViewModel("RowsUpdated" + Id, new JobMessage(JobMessageType.Information, ProcessingJobText.RowsUpdated.FormatWith(materializeResult.IncrementalUpdatedRows.Value)));
                            }
                            else if (materializeResult.IncrementalAddedRows != null)
                            {
                                yield return new JobMessageViewModel("RowsUpdated" + Id, new JobMessage(JobMessageType.Information, ProcessingJobText.RowsUpdatedAddOnly.FormatWith(materializeResult.IncrementalAddedRows.Value)));
                            }
                            if (materializeResult.IncrementalDeletedRows != null)
                            {
                                yield return new JobMessageViewModel("RowsDeleted" + Id, new JobMessage(JobMessageType.Information, ProcessingJobText.RowsDeleted.FormatWith(materializeResult.IncrementalDeletedRows.Value)));
                            }
                            break;
                        default:
                            throw new ArgumentOutOfRangeException(nameof(this._job.Pipeline.GetDerivedMaterializationMode));
                    }
                }

                // This check sits outside the state check, so a warehouse exception is reported
                // even for a Pending job, and always as the last message.
                if (this._job.WarehouseException != null)
                {
                    yield return CreateExceptionLogMessage(this._job.WarehouseException);
                }
            }
        }

        /// <summary>
        /// Picks the message by the exception's runtime type, and each case puts its own suffix
        /// after Id.
        /// </summary>
        private IJobMessageViewModelTreeNode CreateExceptionLogMessage(WarehouseException exception)
        {
            switch (exception)
            {
                case DuplicateKeyException _:
                    var schema = this._job.Pipeline.Schema;
                    // Each key is looked up in the pipeline schema, and a key the schema returns
                    // null for gives a null name before NotNull is applied; found keys A and B are
                    // joined as "A, B".
                    var keys = this._job.Pipeline.Keys.Select(k => schema[k]?.Name.Display).NotNull();
                    return new JobMessageViewModel(Id + "DuplicateKeysException", new JobMessage(JobMessageType.Error, ProcessingJobText.MaterializeResultDuplicateKey.FormatWith(keys.Join(", "), exception.Message)));
                case NullValueInWarehouseKeyColumnException nullValueEx:
                    // Names the column from the exception instead of showing the exception's
                    // message.
                    return new JobMessageViewModel(Id + "NullValueInWarehouseKeyColumnException", new JobMessage(JobMessageType.Error, ProcessingJobText.MaterializeResultNullValueInWarehouseKeyColumn.FormatWith(nullValueEx.ColumnName)));
                default:
                    // Any other warehouse exception falls back to the generic exception view under
                    // the plain Id.
                    return new JobExceptionViewModel(exception, Id);
            }
        }
    }
}
