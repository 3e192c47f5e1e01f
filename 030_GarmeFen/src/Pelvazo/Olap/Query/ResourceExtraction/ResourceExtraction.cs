/*
 * Defines the common extraction flow that moves a group of query parts into a new resource.
 * ExtractResource calls the subclass's BuildResource, then passes the parts' Guids and the new
 * resource to CreateExtractionInformation, whose result tells the caller which query part replaces
 * each extracted one. ResourceExtractorFactory maps an ExtractionResourceType to its extractor,
 * passing its own resource factory to each one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Olap.Query.ResourceExtraction;

public abstract class ResourceExtractor
{
    /// <summary>
    /// Template method: the resource is built first, then the Guids of the given parts are
    /// collected in their input order and handed over together with that resource.
    /// </summary>
    public ExtractionInformation ExtractResource(IReadOnlyList<IQueryPart> tabQueryParts, ICubeConnectionInfo connection)
    {
        var resource = BuildResource(tabQueryParts, connection);
        return CreateExtractionInformation(tabQueryParts.Select(qp => qp.Guid).ToList(), resource);
    }

    protected abstract Resource BuildResource(IReadOnlyList<IQueryPart> tabQueryParts, ICubeConnectionInfo connection);
    protected abstract ExtractionInformation CreateExtractionInformation(IReadOnlyList<Guid> queryPartIds, Resource resource);

    protected static string GetDefaultResourceName(IReadOnlyList<IQueryPart> tabQueryParts)
    {
        // When IsSingular holds, the lone part's Caption names the resource; otherwise the
        // localized generic new-resource name is used, so a group of several parts never gets a
        // caption-derived name.
        return tabQueryParts.IsSingular() ? tabQueryParts.Single().Caption : CoreResourceText.NewResourceName;
    }
}

public abstract class ExtractionInformation
{
    protected ExtractionInformation(IReadOnlyList<Guid> queryPartIds, Resource resource)
    {
        QueryPartIds = queryPartIds;
        Resource = resource;
    }

    public IReadOnlyList<Guid> QueryPartIds { get; }
    public Resource Resource { get; }

    public abstract IQueryPart GetReplacementQueryPart(IQueryPart originalQueryPart);
}

public enum ExtractionResourceType
{
    NamedSet,
    CalculatedMember
}

public class ResourceExtractorFactory
{
    private IResourceFactory _resourceFactory;

    public ResourceExtractorFactory(IResourceFactory resourceFactory)
    {
        _resourceFactory = resourceFactory;
    }

    /// <summary>
    /// Without an argument a new ResourceFactory is created, and every extractor made by this
    /// factory shares it.
    /// </summary>
    public ResourceExtractorFactory() : this(new ResourceFactory()) { }

    public ResourceExtractor Create(ExtractionResourceType resourceType)
    {
        switch (resourceType)
        {
            case ExtractionResourceType.NamedSet:
                return new NamedSetExtractor(_resourceFactory);
            case ExtractionResourceType.CalculatedMember:
                return new CalculatedMemberExtractor(_resourceFactory);
            // An enum value outside the two named cases, such as one cast from an integer, throws
            // here.
            default:
                throw new ArgumentOutOfRangeException(nameof(resourceType));
        }
    }
}
