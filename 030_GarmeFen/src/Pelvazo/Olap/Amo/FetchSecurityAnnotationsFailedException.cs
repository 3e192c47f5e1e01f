/*
 * Wraps a failure to fetch cube security annotations as an OlapException, keeping the cause and
 * adding localized OlapText text.
 */
using System;
using GarmeFen.Resources.Olap;
using Pelvazo.Query;

namespace Pelvazo.Olap.Amo
{
    public class FetchSecurityAnnotationsFailedException : OlapException
    {
        public FetchSecurityAnnotationsFailedException(Exception exception) :
            base("Error fetching cube security annotations",
                 OlapText.FetchSecurityAnnotationsFailed,
                 exception)
        {
        }
    }
}
