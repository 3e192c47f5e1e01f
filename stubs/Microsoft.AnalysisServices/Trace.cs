// Stand-in for Microsoft.AnalysisServices (AMO, not served), written from this code base's callers: one event of a
// server session trace, its columns set by name (TraceColumn) as the trace rowset is read, and the event's class,
// subclass, object and outcome read back from them. No server sends traces here.
using System;
using System.Collections.Generic;

namespace Microsoft.AnalysisServices
{
    public enum TraceColumn
    {
        EventClass,
        EventSubclass,
        TextData,
        ObjectName,
        ObjectPath,
        ObjectType,
        Success,
        SessionID,
    }

    public enum TraceEventClass
    {
        Unknown,
        ProgressReportBegin,
        ProgressReportEnd,
        ProgressReportCurrent,
        ProgressReportError,
        Error,
        AuditAdminOperationsEvent,
        Notification,
        Deadlock,
        LockTimeout,
        LockWaiting,
    }

    public enum TraceEventSubclass
    {
        NotAvailable,
        BuildDMDecode,
        MergeAggsOnDisk,
        WriteAggsAndIndexes,
        WriteDecode,
    }

    public enum TraceEventSuccess
    {
        NotAvailable,
        Success,
        Fail,
    }

    /// <summary>The kind of object an event is about.</summary>
    public sealed class TraceObjectType
    {
        public TraceObjectType(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class TraceEventArgs : EventArgs
    {
        private readonly Dictionary<TraceColumn, string> _columns = new Dictionary<TraceColumn, string>();

        public string this[TraceColumn column]
        {
            get => _columns.TryGetValue(column, out var value) ? value : null;
            set => _columns[column] = value;
        }

        public TraceEventClass EventClass => Parse(TraceColumn.EventClass, TraceEventClass.Unknown);
        public TraceEventSubclass EventSubclass => Parse(TraceColumn.EventSubclass, TraceEventSubclass.NotAvailable);
        public TraceEventSuccess Success => Parse(TraceColumn.Success, TraceEventSuccess.NotAvailable);
        public string TextData => this[TraceColumn.TextData];
        public string ObjectName => this[TraceColumn.ObjectName];
        public string ObjectPath => this[TraceColumn.ObjectPath];
        public TraceObjectType ObjectType => this[TraceColumn.ObjectType] is string name ? new TraceObjectType(name) : null;

        private T Parse<T>(TraceColumn column, T none) where T : struct =>
            Enum.TryParse(this[column], true, out T value) ? value : none;
    }
}
