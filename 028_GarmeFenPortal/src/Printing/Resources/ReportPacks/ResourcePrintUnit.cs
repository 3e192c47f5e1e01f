/*
 * Prints one resource item once per repeat context, applying the section filter and that context's
 * filter providers to each print. Printing happens at most once: the first read of Print or
 * DocumentsInfo prints every context and caches the documents keyed by context, and both members
 * read from that cache. Each document info takes the item's contents entry as its name and the
 * context's captions as its hierarchy path.
 */
using System.Linq;
using System.Collections.Generic;
using GarmeFen.Resources.ReportPacks;
using Pelvazo.Query.Filters;
using GarmeFen.Resources.Query.Filters;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
    public class ResourcePrintUnit : IReportPackPrintUnit
    {
        IPrintPageInfo _pageInfo;
        ISection _section;
        ResourceReportPackItem _resource;
        IEnumerable<IRepeatByContext> _contexts;
        IUnitPrinter _printer;
        ISectionFilterer _sectionFilterer;
        IReportPackFilterProvider _filterProvider;

        public ResourcePrintUnit(
            IPrintPageInfo pageInfo,
            ISection section,
            ResourceReportPackItem resource,
            IEnumerable<IRepeatByContext> contexts,
            IUnitPrinter printer,
            ISectionFilterer sectionFilterer,
            IReportPackFilterProvider filterProvider)
        {
            _pageInfo = pageInfo;
            _section = section;
            _resource = resource;
            _contexts = contexts;
            _printer = printer;
            _sectionFilterer = sectionFilterer;
            _filterProvider = filterProvider;
        }

        IDictionary<IRepeatByContext, IPdfDocument> _printed;

        public System.Collections.Generic.IEnumerable<PdfDocumentInfo> DocumentsInfo
        {
            get
            {
                return PrintResources().Select(x =>
                    new PdfDocumentInfo(
                        _resource.TocEntryForPrint.Value, _resource.IncludeInToc, x.Key.Captions, x.Value.Pages.Count));
            }
        }

        public IEnumerable<IPdfDocument> Print()
        {
            return PrintResources().Values;
        }

        IDictionary<IRepeatByContext, IPdfDocument> PrintResources()
        {
            // ToDictionary prints eagerly and throws on duplicate contexts, so the whole printing
            // cost falls on whichever member is read first.
            return _printed ?? (_printed = _contexts.ToDictionary(x => x, PrintResource));
        }

        IPdfDocument PrintResource(IRepeatByContext context)
        {
            return _printer.Print(FilteredResource(context), _sectionFilterer.Filter(_section, context), _pageInfo);
        }

        Core.Resources.Resource FilteredResource(IRepeatByContext context)
        {
            // Reloads the reference before each context is printed, so every print sees the stored
            // state at that moment.
            _resource.ResourceRef.RefreshFromPersistence();

            // An unusable reference still prints, using a null resource built from the reference.
            var resource = _resource.ResourceRef.IsUsable
                ? _resource.ResourceRef.ResourceForRead
                : NullResource.MakeFromResourceReference(_resource.ResourceRef);

            if (!CanFilter(resource)) return resource;

            // Filters are set on the result of Clone rather than on the resource read from the
            // reference.
            var filterable = (IFilterable)resource.Clone();
            filterable.FilterProviders.Init(_filterProvider.Providers(context));

            return (Core.Resources.Resource)filterable;
        }

        static bool CanFilter(Core.Resources.Resource resource)
        {
            return resource is IFilterable;
        }
    }
}
