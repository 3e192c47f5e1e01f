/*
 * Passes another table's rows through while counting them. At most about once a second it pushes
 * the running count and elapsed time into a MaterializeInfo and checks for cancellation, and every
 * five minutes it also writes a debug log line. The counter and timer restart each time Rows is
 * enumerated, and a final update is made once the source rows run out.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Relational;

namespace ObmeDor.Warehouse {
    public class SensingDataTable : IDataTable {
        private readonly IDataTable _dataTable;
        private readonly MaterializeInfo _materializeInfo;
        private readonly ILogger _logger;
        private CancellationToken _cancellationToken;
        private long _rowsProcessed;
        private TimeSpan _previousJobUpdateTime;
        private TimeSpan _previousRowsCopiedLogTime;

        private static readonly TimeSpan JobUpdateInterval = TimeSpan.FromSeconds(1);
        private static readonly TimeSpan RowsCopiedLogInterval = TimeSpan.FromMinutes(5);
        private readonly ITimer _timer;

        public SensingDataTable(IDataTable dataTable, MaterializeInfo materializeInfo, ITimerFactory timerFactory, ILogger logger, CancellationToken cancellationToken) {
            _dataTable = dataTable;
            _materializeInfo = materializeInfo;
            _logger = logger;
            _cancellationToken = cancellationToken;

            _timer = timerFactory.Create();
        }

        public IDataTableSchema Schema => _dataTable.Schema;

        public long RowsCopied => _rowsProcessed;

        /// <summary>
        /// As an iterator, none of this body runs until the first MoveNext, so Start resets the
        /// count when enumeration begins, not when the property is read.
        /// </summary>
        public IEnumerable<IDataRow> Rows {
            get {
                Start();
                foreach (var row in _dataTable.Rows) {
                    _rowsProcessed++;
                    // Cancellation is checked only at these one-second checkpoints, so rows keep
                    // flowing for up to about a second after the token is cancelled.
                    if (_timer.Elapsed - _previousJobUpdateTime >= JobUpdateInterval) {
                        _previousJobUpdateTime = _timer.Elapsed;
                        LogRowsCopiedIfRequired();
                        UpdateJobInfo(_materializeInfo);
                        _cancellationToken.ThrowIfCancellationRequested();
                    }

                    yield return row;
                }

                // Reached only when the source is exhausted. If the consumer stops early or
                // cancellation throws, the last update is the one from the most recent checkpoint.
                UpdateJobInfo(_materializeInfo);
            }
        }

        private void Start() {
            _timer.Reset();

            _rowsProcessed = 0;
            _timer.Start();
        }

        public void UpdateJobInfo(MaterializeInfo materializeInfo) => materializeInfo.Update(_rowsProcessed, _timer.Elapsed);

        private void LogRowsCopiedIfRequired() {
            if (_timer.Elapsed - _previousRowsCopiedLogTime >= RowsCopiedLogInterval) {
                _logger.Debug("{RowsCopied} rows copied...", _rowsProcessed);
                _previousRowsCopiedLogTime = _timer.Elapsed;
            }
        }
    }
}
