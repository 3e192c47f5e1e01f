/*
 * Converts work items to and from XML for queue storage, and maps a QueueRecord onto the SQL Queue
 * row. Both conversions go through SerializableUnknownType<IWorkItem>. A serialization failure of
 * type InvalidOperationException is logged as fatal and turned into a null result instead of being
 * thrown. ToQueue relies on SerializeQueueData, so it inherits that null.
 */
using System;
using System.Xml.Linq;
using System.Xml.Serialization;
using Serilog;
using GarmeFen.Core.Persistence.Sql;
using Pelvazo.Serialization;

namespace GarmeFen.Core.BackgroundTasks.Queue
{
    public static class QueueSerializationExtensions
    {
        /// <summary>
        /// Serializes the queue data of a work item to XML
        /// </summary>
        public static XElement SerializeQueueData(this IWorkItem workItem)
        {
            try
            {
                return new SerializableUnknownType<IWorkItem>(workItem).Serialize(new XmlSerializerNamespaces());
            }
            catch (InvalidOperationException ex)
            {
                // Only InvalidOperationException is caught here; any other exception still
                // propagates to the caller.
                Log.Fatal(ex,
                    "Error serializing {WorkItem} {TaskId} {ConflictId}",
                    workItem,
                    workItem.TaskId,
                    workItem.ConflictId);
                return null;
            }
        }

        public static IWorkItem DeserializeQueueData(this XElement xml)
        {
            try
            {
                return xml.Deserialize<SerializableUnknownType<IWorkItem>>().Value;
            }
            catch (InvalidOperationException ex)
            {
                Log.Fatal(ex, "Error deserializing {WorkItemXml}", xml);
                return null;
            }
        }

        public static GarmeFen.Core.Persistence.Sql.Queue ToQueue(this QueueRecord record)
        {
            // QueueData ends up null when serializing the work item fails, and ResourceId takes
            // the item's ConflictId.
            return new GarmeFen.Core.Persistence.Sql.Queue
            {
                QueueData = record.WorkItem.SerializeQueueData(),
                Timestamp = record.NextProcessTime,
                ResourceId = record.WorkItem.ConflictId,
                TaskId = (Guid)record.TaskId,
                WorkItemType = record.WorkItem.WorkItemType.ToString(),
                Attempts = record.Attempts
            };
        }
    }
}
