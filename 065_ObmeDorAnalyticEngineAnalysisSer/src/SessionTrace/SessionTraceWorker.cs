/*
 * Reads an Analysis Services trace subscription as XML and turns each row into a TraceEventArgs
 * passed to a callback. TraceSession subscribes through reflection on the connected Server, parses
 * the stream, then disposes the reader and disconnects, swallowing cleanup errors. Parsing reads
 * the inline schema to map column captions to TraceColumn values, fills one event per row, and
 * skips any trailing exception block. Once parsing starts, the stopped callback fires even if it
 * fails.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using System.Reflection;
using System.Xml;
using Microsoft.AnalysisServices;
using Serilog;
using Pelvazo.Exceptions;

namespace ObmeDor.AnalyticEngine.AnalysisServices.SessionTrace
{
    public class SessionTraceWorker
    {
        private readonly Microsoft.AnalysisServices.Server server;
        private readonly ModellerTraceEventHandler eventHandler;
        private readonly ModellerTraceStoppedEventHandler stoppedEventHandler;
        private readonly ILogger logger;

        public SessionTraceWorker(Microsoft.AnalysisServices.Server server, ModellerTraceEventHandler eventHandler, ModellerTraceStoppedEventHandler stoppedEventHandler, ILogger logger)
        {
            this.server = server;
            this.eventHandler = eventHandler;
            this.stoppedEventHandler = stoppedEventHandler;
            this.logger = logger;
        }

        /// <summary>
        /// Blocks the calling thread until the rows end or a read fails.
        /// </summary>
        public void TraceSession()
        {
            XmlReader xmlReader = null;
            try
            {
                xmlReader = SubscribeToSessionTrace(server);
                ReadFromSessionTrace(xmlReader, eventHandler, stoppedEventHandler);
            }
            catch (Exception e)
            {
                // Exceptions from reading, including ones FireTraceEvent rethrows, end here and
                // are only logged at Debug.
                logger.Debug(e, "Error reading SSAS session trace");
            }
            finally
            {
                try
                {
                    xmlReader?.Dispose();
                    server.Disconnect(false);
                }
                catch
                {
                    // Swallow exception, we're done reading the trace and don't care about cleanup
                }
            }
        }

        /// <summary>
        /// Reads the Server's non-public Connection property. It then invokes the public Subscribe
        /// method of AnalysisServicesClient from the same assembly with two null arguments, casting
        /// the result to XmlReader. If a member is absent, a lookup returns null and the chained
        /// call throws into TraceSession's catch.
        /// </summary>
        private static XmlReader SubscribeToSessionTrace(Microsoft.AnalysisServices.Server server)
        {
            // There's no API for subscribing with just a session ID so we need some reflection magic to subscribe for our session trace
            var connection = typeof(Microsoft.AnalysisServices.Server)
                .GetProperty("Connection", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetProperty)
                .GetValue(server);
            return (XmlReader)typeof(Microsoft.AnalysisServices.Server).Assembly
                .GetType("Microsoft.AnalysisServices.AnalysisServicesClient").GetMethod("Subscribe",
                    BindingFlags.Instance | BindingFlags.Public).Invoke(connection, new object[] { null, null });
        }

        private static void ReadFromSessionTrace(XmlReader reader, ModellerTraceEventHandler eventHandler, ModellerTraceStoppedEventHandler stoppedEventHandler)
        {
            try
            {
                // Capture the available columns
                var eventColumns = new Hashtable();
                // Holds every TraceColumn name; schema columns outside the enum are not mapped.
                var knownColumns = new StringDictionary();
                // Expects these wrappers in this order; any other layout makes ReadStartElement
                // throw.
                reader.ReadStartElement("ExecuteResponse", "urn:schemas-microsoft-com:xml-analysis");
                reader.ReadStartElement("return");
                reader.ReadStartElement("root", "urn:schemas-microsoft-com:xml-analysis:rowset");
                reader.ReadStartElement("schema", "http://www.w3.org/2001/XMLSchema");
                reader.MoveToContent();
                // Skips schema siblings until the one whose name attribute is exactly "row",
                // compared case-sensitively.
                while (string.Compare(reader.GetAttribute("name"), "row", false, CultureInfo.InvariantCulture) != 0)
                {
                    reader.Skip();
                    reader.MoveToContent();
                }
                reader.ReadStartElement("complexType", "http://www.w3.org/2001/XMLSchema");
                reader.ReadStartElement("sequence", "http://www.w3.org/2001/XMLSchema");
                foreach (string traceColumnName in Enum.GetNames(typeof(TraceColumn)))
                {
                    knownColumns.Add(traceColumnName, null);
                }
                while (reader.IsStartElement("element", "http://www.w3.org/2001/XMLSchema"))
                {
                    // The xml-sql field attribute names the TraceColumn, and the name attribute is
                    // the caption used as the element name in rows. Matching fields are parsed
                    // case-insensitively, and a repeated caption would make Hashtable.Add throw.
                    var fieldName = reader.GetAttribute("field", "urn:schemas-microsoft-com:xml-sql");
                    var caption = reader.GetAttribute("name");
                    if (knownColumns.ContainsKey(fieldName))
                    {
                        eventColumns.Add(caption, Enum.Parse(typeof(TraceColumn), fieldName, true));
                    }
                    reader.Skip();
                }
                // Closes sequence, complexType and schema, leaving the reader at the first row.
                reader.ReadEndElement();
                reader.ReadEndElement();
                reader.ReadEndElement();

                // Fire the events
                while (reader.IsStartElement("row"))
                {
                    var traceEventArgs = new TraceEventArgs();
                    reader.ReadStartElement();
                    while (reader.IsStartElement())
                    {
                        // Unknown captions and empty elements leave that column unset on the
                        // event.
                        var column = eventColumns[reader.Name];
                        if (column == null)
                        {
                            reader.Skip();
                        }
                        else if (reader.IsEmptyElement)
                        {
                            reader.Skip();
                        }
                        else
                        {
                            reader.ReadStartElement();
                            // An inline error is read past in place of a value, leaving the column
                            // unset.
                            if (!CheckForRowsetError(reader))
                            {
                                traceEventArgs[(TraceColumn)column] = reader.ReadString();
                            }
                            reader.ReadEndElement();
                        }
                    }
                    // The handler gets each event only after all its columns are read.
                    if (eventHandler != null)
                    {
                        FireTraceEvent(eventHandler, traceEventArgs);
                    }
                    reader.ReadEndElement();
                }

                // Check for and handle the subscription ending messages
                CheckForException(reader);
                // Closes the rowset root.
                reader.ReadEndElement();
            }
            finally
            {
                // Fire the stopped event even if there was an exception reading the trace. This ensures that a synchronous consumer of the trace gets a chance to exit.
                if (stoppedEventHandler != null)
                {
                    FireTraceStoppedEvent(stoppedEventHandler);
                }
            }
        }

        /// <summary>
        /// Consumes the element only when it is an exception-namespace Error.
        /// </summary>
        private static bool CheckForRowsetError(XmlReader reader)
        {
            if (!reader.IsStartElement("Error", "urn:schemas-microsoft-com:xml-analysis:exception"))
            {
                return false;
            }
            ReadInlineError(reader);
            return true;
        }

        private static void ReadInlineError(XmlReader reader)
        {
            reader.ReadStartElement();
            while (reader.IsStartElement())
            {
                reader.Skip();
            }
            reader.ReadEndElement();
        }

        /// <summary>
        /// A trailing Exception element is skipped, then end tags are consumed until Messages,
        /// whose children are skipped.
        /// </summary>
        private static void CheckForException(XmlReader reader)
        {
            if (!reader.IsStartElement("Exception", "urn:schemas-microsoft-com:xml-analysis:exception"))
            {
                return;
            }
            reader.Skip();

            while (!reader.IsStartElement("Envelope", "http://schemas.xmlsoap.org/soap/envelope/"))
            {
                if (reader.IsStartElement("Messages", "urn:schemas-microsoft-com:xml-analysis:exception"))
                {
                    break;
                }
                reader.ReadEndElement();
            }

            ReadXmlaMessages(reader);
        }

        private static void ReadXmlaMessages(XmlReader reader)
        {
            reader.ReadStartElement("Messages", "urn:schemas-microsoft-com:xml-analysis:exception");
            while (reader.IsStartElement())
            {
                reader.Skip();
            }
            reader.ReadEndElement();
        }

        /// <summary>
        /// Swallows the handler's exceptions unless AlwaysThrow flags them, so one failing event
        /// does not end the read.
        /// </summary>
        private static void FireTraceEvent(ModellerTraceEventHandler eventHandler, TraceEventArgs traceEventArgs)
        {
            try
            {
                eventHandler(traceEventArgs);
            }
            catch (Exception e)
            {
                if (e.AlwaysThrow()) throw;
            }
        }

        /// <summary>
        /// Same swallowing rule for the stopped callback.
        /// </summary>
        private static void FireTraceStoppedEvent(ModellerTraceStoppedEventHandler stoppedEventHandler)
        {
            try
            {
                stoppedEventHandler();
            }
            catch (Exception e)
            {
                if (e.AlwaysThrow()) throw;
            }
        }
    }
}
