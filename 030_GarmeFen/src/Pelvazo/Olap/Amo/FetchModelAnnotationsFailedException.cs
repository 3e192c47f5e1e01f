/*
 * Wraps a failure to read model annotations as an OlapException, keeping the cause as the inner
 * exception, with localized text.
 */
using System;
using GarmeFen.Resources.Olap;
using Pelvazo.Query;

namespace Pelvazo.Olap.Amo
{   
    public class FetchModelAnnotationsFailedException : OlapException
    {
        public FetchModelAnnotationsFailedException(Exception exception) :
            base("Failed to retrieve model annotations",
                 OlapText.FetchModelAnnotationsFailed,
                 exception)
        {
        }
    }
}
