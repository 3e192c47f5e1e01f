/*
 * Packs measured fragments into pages in input order. Each page is yielded lazily as a
 * CombinedScriptedHtmlFragment once the next fragment would push the running height past the page
 * height. An empty input yields nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Resources.Printing;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;

namespace GarmeFen.Portal.Printing.HtmlFragment
{
    [SingleInstance(As = new[] { typeof(IHtmlFragmentPaginator) })]
    public class HtmlFragmentPaginator : IHtmlFragmentPaginator
    {
        public IEnumerable<IScriptedHtmlFragment> Paginate(IEnumerable<IMeasuredHtmlFragment> fragments, Pixels pageHeight)
        {
            var currentPageHeight = (Pixels)0f;
            var currentPage = new CombinedScriptedHtmlFragment();

            foreach (var fragment in fragments)
            {
                var fragmentHeight = FragmentHeight(pageHeight, fragment, currentPage);

                // A page with no height yet always takes the fragment, so an oversized fragment
                // gets a page of its own. With page height 1000 and heights 400, 500, 300, the
                // total reaches 900, then 1200 exceeds 1000, so the first page is yielded and 300
                // starts the next.
                if (currentPageHeight > (Pixels)0f && !FragmentCanFitOnPage(pageHeight, currentPageHeight, fragmentHeight))
                {
                    yield return currentPage;

                    currentPageHeight = (Pixels)0f;
                    currentPage = new CombinedScriptedHtmlFragment();
                }

                currentPage.Add(fragment);
                currentPageHeight += fragmentHeight;
            }

            if (currentPage.Fragments.Any())
            {
                yield return currentPage;
            }
        }

        // Called before any break in Paginate, so currentPage is empty only for the first
        // fragment. That fragment's height is reduced modulo the page height unless the remainder
        // is 0: with page height 1000, 2500 counts as 500 and 2000 keeps 2000.
        private static Pixels FragmentHeight(Pixels pageHeight, IMeasuredHtmlFragment fragment, CombinedScriptedHtmlFragment currentPage)
        {
            if (currentPage.Fragments.Any()) // fragment won't be on new page
            {
                return fragment.Height;
            }

            // fragment will be on new page, fragments split over page boundaries are adjusted to begin on a new page
            var adjustedHeight = fragment.Height % pageHeight;
            if (adjustedHeight != (Pixels)0f)
            {
                return adjustedHeight;
            }

            return fragment.Height;
        }

        private static bool FragmentCanFitOnPage(Pixels pageHeight, Pixels currentPageHeight, Pixels fragmentHeight)
        {
            return currentPageHeight + fragmentHeight <= pageHeight;
        }
    }
}
