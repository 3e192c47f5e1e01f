/*
 * Turns a workbook XML string into an updated one through a Result pipeline. The parsed element
 * goes through removeWorkbookRepositoryLocation, then through updateAllWorkbookDatasources with
 * the datasource mapping. Only on success does it go on to updateWorksheets and serialization; on
 * failure the error list is returned as a sequence. Worksheet updates clear the repository
 * location and rename datasource entries through a name map. The nested classes are function
 * objects that carry captured maps or a workbook so they can be handed to the Result and optic
 * combinators, and the stateless ones are shared singletons.
 */
using System;
using System.Collections.Generic;
using System.IO;
using static Aether.Optic;
using FSharp.Data.Runtime.BaseTypes;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using ObmeDor.Tableau.Extensions;

namespace ObmeDor.Tableau;

public static partial class PublishedWorkbookUpdater
{
    /// <summary>
    /// Runs two optic steps in order, so both changes end up in the returned element: clear the
    /// repository location, then rewrite the datasource array.
    /// </summary>
    internal static XmlElement updateWorksheet(
        XmlElement worksheet,
        FSharpMap<string, string> nameMapping
    )
    {
        // Sets the optional RepositoryLocation through its optic to None, and the result is the
        // input to the rename step below.
        var withoutRepositoryLocation = Set.op_HatEquals<XmlElement, FSharpOption<XmlElement>>(
                Set.Set,
                PublishedWorkbook.Worksheet.RepositoryLocation
            )
            .Invoke(FSharpOption<XmlElement>.None)
            .Invoke(worksheet);

        FSharpFunc<XmlElement[], XmlElement[]> renameDatasources = new WorksheetArrayRenamer(nameMapping);

        // Reads the Datasources array through the optic, passes it to the renamer and writes the
        // new array back into the element from the previous step.
        return Map.op_HatPercent<XmlElement, XmlElement[]>(
                Map.Map,
                PublishedWorkbook.Worksheet.Datasources
            )
            .Invoke(renameDatasources)
            .Invoke(withoutRepositoryLocation);
    }

    /// <summary>
    /// Errors come only from the datasource step. If it fails, the worksheet update and
    /// serialization are skipped and the FSharpList of errors is exposed as IEnumerable. Parsing
    /// runs before any Result exists, so anything XmlElement.Create throws propagates instead of
    /// becoming a WorkbookUpdateError.
    /// </summary>
    [CompiledName(nameof(UpdateWorkbook))]
    public static FSharpResult<
        string,
        IEnumerable<WorkbookUpdateError>
    > UpdateWorkbook(
        string workbookXml,
        Dictionary<OriginalDatasourceId, DatasourceMappingInfo> dataSourceMapping
    ) =>
        ResultModule.MapError<FSharpList<WorkbookUpdateError>, IEnumerable<WorkbookUpdateError>, string>(
            ErrorListToSequence.Instance,
            ResultModule.Map<XmlElement, string, FSharpList<WorkbookUpdateError>>(
                ElementToXmlString.Instance,
                ResultModule.Map<XmlElement, XmlElement, FSharpList<WorkbookUpdateError>>(
                    WorksheetsUpdater.Instance,
                    updateAllWorkbookDatasources(
                        dataSourceMapping,
                        removeWorkbookRepositoryLocation(XmlElement.Create(new StringReader(workbookXml)))
                    )
                )
            )
        );

    [Serializable]
    internal sealed class WorksheetArrayRenamer : FSharpFunc<XmlElement[], XmlElement[]>
    {
        /// <summary>
        /// Name map captured when updateWorksheet builds the renamer and reused for every element.
        /// </summary>
        public FSharpMap<string, string> nameMapping;

        internal WorksheetArrayRenamer(FSharpMap<string, string> nameMapping)
        {
            this.nameMapping = nameMapping;
        }

        /// <summary>
        /// Builds a new array of the same length and order, with updateXmlElement applied to each
        /// element. A null array throws, and an empty one yields an empty array.
        /// </summary>
        public override XmlElement[] Invoke(XmlElement[] array)
        {
            if (array == null)
            {
                throw new ArgumentNullException(nameof(array));
            }

            var resultArray = new XmlElement[array.Length];

            for (var i = 0; i < resultArray.Length; i++)
            {
                resultArray[i] = updateXmlElement(nameMapping, array[i]);
            }

            return resultArray;
        }
    }

    [Serializable]
    internal sealed class WorkbookDatasourcesSetter : FSharpFunc<FSharpList<XmlElement>, XmlElement>
    {
        /// <summary>
        /// Workbook element into which a datasource list is written.
        /// </summary>
        public XmlElement workbook;

        internal WorkbookDatasourcesSetter(XmlElement workbook)
        {
            this.workbook = workbook;
        }

        /// <summary>
        /// Writes the given list through the DatasourcesList optic into the captured workbook and
        /// returns the resulting element.
        /// </summary>
        public override XmlElement Invoke(FSharpList<XmlElement> datasources) =>
            Set.op_HatEquals<XmlElement, FSharpList<XmlElement>>(
                Set.Set,
                PublishedWorkbook.Workbook.DatasourcesList
            )
                .Invoke(datasources)
                .Invoke(workbook);
    }

    /// <summary>
    /// Adapts updateDatasource to a one-argument function over the captured mapping, so each
    /// datasource yields either its updated element or a list of errors.
    /// </summary>
    [Serializable]
    internal sealed class DatasourceUpdater
        : FSharpFunc<XmlElement, FSharpResult<XmlElement, FSharpList<WorkbookUpdateError>>>
    {
        public Dictionary<OriginalDatasourceId, DatasourceMappingInfo> dataSourceMapping;

        internal DatasourceUpdater(Dictionary<OriginalDatasourceId, DatasourceMappingInfo> dataSourceMapping)
        {
            this.dataSourceMapping = dataSourceMapping;
        }

        public override FSharpResult<XmlElement, FSharpList<WorkbookUpdateError>> Invoke(XmlElement datasource) =>
            updateDatasource(datasource, dataSourceMapping);
    }

    internal static class XmlElementIdentity
    {
        internal static XmlElement Invoke(XmlElement t) => t;
    }

    internal static class XmlElementPassthrough
    {
        internal static XmlElement Invoke(XmlElement t) => t;
    }

    [Serializable]
    internal sealed class ProxyIdArrayRenamer : FSharpFunc<XmlElement[], XmlElement[]>
    {
        /// <summary>
        /// Map handed unchanged to updateNameAttributeWithMapping for each element.
        /// </summary>
        public FSharpMap<string, string> proxyIdsToNewName;

        internal ProxyIdArrayRenamer(FSharpMap<string, string> proxyIdsToNewName)
        {
            this.proxyIdsToNewName = proxyIdsToNewName;
        }

        /// <summary>
        /// Has the same shape as the worksheet renamer: null throws, length and order are kept, and
        /// each element goes through updateNameAttributeWithMapping.
        /// </summary>
        public override XmlElement[] Invoke(XmlElement[] array)
        {
            if (array == null)
            {
                throw new ArgumentNullException(nameof(array));
            }

            var resultArray = new XmlElement[array.Length];

            for (var i = 0; i < resultArray.Length; i++)
            {
                resultArray[i] = updateNameAttributeWithMapping(proxyIdsToNewName, array[i]);
            }

            return resultArray;
        }
    }

    [Serializable]
    internal sealed class ErrorListToSequence
        : FSharpFunc<FSharpList<WorkbookUpdateError>, IEnumerable<WorkbookUpdateError>>
    {
        internal static readonly ErrorListToSequence Instance = new ErrorListToSequence();

        internal ErrorListToSequence()
        {
        }

        /// <summary>
        /// FSharpList already implements IEnumerable, so the list is returned as it is.
        /// </summary>
        public override IEnumerable<WorkbookUpdateError> Invoke(FSharpList<WorkbookUpdateError> list) => list;
    }

    [Serializable]
    internal sealed class ElementToXmlString : FSharpFunc<XmlElement, string>
    {
        /// <summary>
        /// Holds no state, so one shared instance serves every call.
        /// </summary>
        internal static readonly ElementToXmlString Instance = new ElementToXmlString();

        internal ElementToXmlString()
        {
        }

        /// <summary>
        /// XElement.ToString emits no XML declaration, so XmlType.xDeclaration is prepended to the
        /// element text.
        /// </summary>
        public override string Invoke(XmlElement xmlElement) =>
            string.Concat(XmlType.xDeclaration, xmlElement.XElement.ToString());
    }

    [Serializable]
    internal sealed class WorksheetsUpdater : FSharpFunc<XmlElement, XmlElement>
    {
        internal static readonly WorksheetsUpdater Instance = new WorksheetsUpdater();

        internal WorksheetsUpdater()
        {
        }

        /// <summary>
        /// Gives updateWorksheets the function-object form that ResultModule.Map needs.
        /// </summary>
        public override XmlElement Invoke(XmlElement workbook) => updateWorksheets(workbook);
    }

    [Serializable]
    internal sealed class StringToRepositoryId : FSharpFunc<string, RepositoryId>
    {
        internal static readonly StringToRepositoryId Instance = new StringToRepositoryId();

        internal StringToRepositoryId()
        {
        }

        /// <summary>
        /// Wraps a raw id string in a RepositoryId.
        /// </summary>
        public override RepositoryId Invoke(string id) => new RepositoryId(id);
    }
}
