using System;
using System.Collections.Generic;
using System.Linq;
using FSharp.Data.Runtime;
using FSharp.Data.Runtime.BaseTypes;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using ObmeDor.Tableau.Extensions;

namespace ObmeDor.Tableau;

public static partial class PublishedWorkbookUpdater
{
    private static FSharpResult<XmlElement, FSharpList<WorkbookUpdateError>> Failed(WorkbookUpdateError error) =>
        FSharpResult<XmlElement, FSharpList<WorkbookUpdateError>>.NewError(FSharpList<WorkbookUpdateError>.Cons(error, FSharpList<WorkbookUpdateError>.Empty));

    /// <summary>
    /// The workbook without its own repository-location, so the server files it as a new
    /// workbook of the project it is published to.
    /// </summary>
    internal static XmlElement removeWorkbookRepositoryLocation(XmlElement workbook) =>
        PublishedWorkbook.Workbook.RepositoryLocationOption.Item2.Invoke(null).Invoke(workbook);

    /// <summary>
    /// Updates every data source of the workbook; the errors of all data sources are collected,
    /// in workbook order.
    /// </summary>
    internal static FSharpResult<XmlElement, FSharpList<WorkbookUpdateError>> updateAllWorkbookDatasources(
        Dictionary<OriginalDatasourceId, DatasourceMappingInfo> dataSourceMapping,
        XmlElement workbook)
    {
        var updater = new DatasourceUpdater(dataSourceMapping);
        var datasources = FSharpResult<FSharpList<XmlElement>, FSharpList<WorkbookUpdateError>>.NewOk(FSharpList<XmlElement>.Empty);
        foreach (var datasource in PublishedWorkbook.Workbook.DatasourcesList.Item1.Invoke(workbook).Reverse())
        {
            var prepend = ResultModule.Map(
                FuncConvert.FromFunc<XmlElement, FSharpFunc<FSharpList<XmlElement>, FSharpList<XmlElement>>>(updated =>
                    FuncConvert.FromFunc<FSharpList<XmlElement>, FSharpList<XmlElement>>(rest => FSharpList<XmlElement>.Cons(updated, rest))),
                updater.Invoke(datasource));
            datasources = Result.apply(prepend, datasources);
        }
        return ResultModule.Map(new WorkbookDatasourcesSetter(workbook), datasources);
    }

    /// <summary>
    /// Points a workbook data source at the published data source its repository-location names:
    /// the location takes the new id (without revision and derived-from), the connection becomes a
    /// server connection (sqlproxy) to the data source on the mapped host and port, and the caption
    /// becomes the published name. Data sources without a connection (Parameters) stay as they are.
    /// </summary>
    internal static FSharpResult<XmlElement, FSharpList<WorkbookUpdateError>> updateDatasource(
        XmlElement datasource,
        Dictionary<OriginalDatasourceId, DatasourceMappingInfo> dataSourceMapping)
    {
        var hasConnection = PublishedWorkbook.Datasource.HasConnection.Item1.Invoke(datasource);
        if (hasConnection != null && !hasConnection.Value)
            return FSharpResult<XmlElement, FSharpList<WorkbookUpdateError>>.NewOk(datasource);

        var caption = PublishedWorkbook.Datasource.Caption.Item1.Invoke(datasource);
        var datasourceName = caption != null ? caption.Value : PublishedWorkbook.Datasource.Name.Item1.Invoke(datasource);

        var location = PublishedWorkbook.Datasource.RepositoryLocation.Item1.Invoke(datasource);
        if (location == null)
            return Failed(WorkbookUpdateError.NewDatasourceDoesNotHaveRepositoryLocation(new DatasourceDoesNotHaveRepositoryLocation(datasourceName)));

        var originalId = PublishedWorkbook.RepositoryLocation.Id.Item1.Invoke(location.Value);
        if (!dataSourceMapping.TryGetValue(new OriginalDatasourceId(originalId), out var mapping))
            return Failed(WorkbookUpdateError.NewCouldNotFindDatasourceMapping(new CouldNotFindDatasourceMapping(datasourceName, new RepositoryId(originalId))));

        var newId = mapping.NewDatasourceId.Value;
        var newLocation = PublishedWorkbook.RepositoryLocation.Id.Item2.Invoke(newId).Invoke(location.Value);
        newLocation = PublishedWorkbook.RepositoryLocation.Revision.Item2.Invoke(null).Invoke(newLocation);
        newLocation = PublishedWorkbook.RepositoryLocation.DerivedFrom.Item2.Invoke(null).Invoke(newLocation);
        var updated = PublishedWorkbook.Datasource.RepositoryLocation.Item2.Invoke(newLocation).Invoke(datasource);

        var connection = PublishedWorkbook.Datasource.Connection.Item1.Invoke(updated);
        if (connection != null)
        {
            var proxy = PublishedWorkbook.Connection.Class.Item2.Invoke("sqlproxy").Invoke(connection.Value);
            proxy = PublishedWorkbook.Connection.Dbname.Item2.Invoke(FSharpOption<string>.Some(newId)).Invoke(proxy);
            proxy = PublishedWorkbook.Connection.Server.Item2.Invoke(FSharpOption<string>.Some(mapping.Host)).Invoke(proxy);
            proxy = PublishedWorkbook.Connection.Port.Item2.Invoke(FSharpOption<int>.Some(mapping.Port)).Invoke(proxy);
            proxy = PublishedWorkbook.Connection.Channel.Item2.Invoke(FSharpOption<string>.Some(mapping.Port == 443 ? "https" : "http")).Invoke(proxy);
            updated = PublishedWorkbook.Datasource.Connection.Item2.Invoke(proxy).Invoke(updated);
        }

        return FSharpResult<XmlElement, FSharpList<WorkbookUpdateError>>.NewOk(
            PublishedWorkbook.Datasource.Caption.Item2.Invoke(mapping.Name).Invoke(updated));
    }

    /// <summary>
    /// Brings the worksheets in line with the workbook's data sources: each worksheet loses its
    /// repository-location, and its data source references take the caption of the data source
    /// of the same name.
    /// </summary>
    internal static XmlElement updateWorksheets(XmlElement workbook)
    {
        if (XmlRuntime.ConvertOptional(workbook, "worksheets", w => w) == null)
            return workbook;

        var nameMapping = MapModule.OfSeq(
            PublishedWorkbook.Workbook.Datasources.Item1.Invoke(workbook)
                .Select(ds => Tuple.Create(ds, PublishedWorkbook.Datasource.Caption.Item1.Invoke(ds)))
                .Where(ds => ds.Item2 != null && XmlRuntime.TryGetAttribute(ds.Item1, "name") != null)
                .Select(ds => Tuple.Create(PublishedWorkbook.Datasource.Name.Item1.Invoke(ds.Item1), ds.Item2.Value)));

        var worksheets = PublishedWorkbook.Workbook.Worksheets.Item1.Invoke(workbook)
            .Select(worksheet => updateWorksheet(worksheet, nameMapping))
            .ToArray();
        return PublishedWorkbook.Workbook.Worksheets.Item2.Invoke(worksheets).Invoke(workbook);
    }

    /// <summary>
    /// A worksheet's data source reference with the caption its name maps to.
    /// </summary>
    internal static XmlElement updateXmlElement(FSharpMap<string, string> nameMapping, XmlElement element)
    {
        var name = TextRuntime.ConvertString(XmlRuntime.TryGetAttribute(element, "name"));
        var caption = name == null ? null : nameMapping.TryFind(name.Value);
        return caption == null ? element : PublishedWorkbook.Datasource.CaptionLens.Item2.Invoke(caption).Invoke(element);
    }

    /// <summary>
    /// The element with its name attribute replaced through the mapping; unmapped names stay.
    /// </summary>
    internal static XmlElement updateNameAttributeWithMapping(FSharpMap<string, string> mapping, XmlElement element)
    {
        var name = TextRuntime.ConvertString(XmlRuntime.TryGetAttribute(element, "name"));
        var newName = name == null ? null : mapping.TryFind(name.Value);
        return newName == null ? element : PublishedWorkbook.Datasource.Name.Item2.Invoke(newName.Value).Invoke(element);
    }
}
