// Stand-in for Microsoft.AnalysisServices (AMO, not served), written from this code base's callers: writes the
// XMLA Batch element that wraps commands sent to the server in one request, the Parallel element, and the Alter and
// Process commands for an object. An object is referred to by the ids of its parents and its own (DatabaseID, CubeID,
// MeasureGroupID, PartitionID, DimensionID, ...); an Alter's object definition holds the object's id, name and
// description.
using System.Collections.Generic;
using System.Xml;

namespace Microsoft.AnalysisServices
{
    public class Scripter
    {
        /// <summary>The XMLA engine namespace commands are written in.</summary>
        public const string EngineNamespace = "http://schemas.microsoft.com/analysisservices/2003/engine";

        public static void WriteStartBatch(XmlWriter writer, bool transaction)
        {
            writer.WriteStartElement("Batch", EngineNamespace);
            if (!transaction)
            {
                writer.WriteAttributeString("Transaction", "false");
            }
        }

        public static void WriteEndBatch(XmlWriter writer)
        {
            writer.WriteEndElement();
        }
        public static void WriteStartParallel(XmlWriter writer)
        {
            writer.WriteStartElement("Parallel", EngineNamespace);
        }

        public static void WriteEndParallel(XmlWriter writer)
        {
            writer.WriteEndElement();
        }

        public static void WriteAlter(XmlWriter writer, IMajorObject obj, bool expandFull, bool allowCreate)
        {
            writer.WriteStartElement("Alter", EngineNamespace);
            if (allowCreate)
            {
                writer.WriteAttributeString("AllowCreate", "true");
            }

            if (expandFull)
            {
                writer.WriteAttributeString("ObjectExpansion", "ExpandFull");
            }

            WriteObjectReference(writer, obj);
            writer.WriteStartElement("ObjectDefinition");
            writer.WriteStartElement(obj.GetType().Name);
            writer.WriteElementString("ID", obj.ID);
            writer.WriteElementString("Name", obj.Name);
            if (obj is ModelComponent component && !string.IsNullOrEmpty(component.Description))
            {
                writer.WriteElementString("Description", component.Description);
            }

            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        public static void WriteProcess(XmlWriter writer, IMajorObject obj, ProcessType processType)
        {
            writer.WriteStartElement("Process", EngineNamespace);
            writer.WriteElementString("Type", processType.ToString());
            WriteObjectReference(writer, obj);
            writer.WriteEndElement();
        }

        private static void WriteObjectReference(XmlWriter writer, IMajorObject obj)
        {
            var path = new List<ModelComponent>();
            for (var component = obj as ModelComponent; component != null; component = component.Parent)
            {
                path.Insert(0, component);
            }

            writer.WriteStartElement("Object");
            foreach (var component in path)
            {
                writer.WriteElementString(component.GetType().Name + "ID", component.ID);
            }

            writer.WriteEndElement();
        }
    }
}
