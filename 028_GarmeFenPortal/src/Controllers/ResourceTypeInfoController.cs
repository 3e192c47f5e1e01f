/*
 * Serves a CSV download that lists resource types, with each row built from a type's short name
 * and its localized display name. The CSV text is built inside an invariant-culture override, so
 * the names and formatting do not follow the requesting user's culture.
 */
using System;
using System.Linq;
using System.Text;
using System.Web.Mvc;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Resources;
using Pelvazo.Text;
using Pelvazo.Collections;
using Pelvazo.Text.Csv;

namespace GarmeFen.Portal.Controllers
{
    public class ResourceTypeInfoController : Controller
    {
        readonly IResourceTypeProvider typeProvider;
        
        public ResourceTypeInfoController(IResourceTypeProvider typeProvider)
        {
            this.typeProvider = typeProvider;
        }

        [HttpGet]
        public FileResult Csv()
        {
            // CsvResourceTypes is evaluated inside this using block, so the invariant override is
            // still active while the localized names are read.
            using (CurrentCultures.OverrideCultures(CultureSet.Invariant))
            {
                // Encoding.UTF8.GetBytes returns the text bytes without a byte-order mark.
                return new FileContentResult(Encoding.UTF8.GetBytes(CsvResourceTypes), "text/csv")
                {
                    FileDownloadName = "ResourceTypesInfo.csv"
                };
            }
        }

        /// <summary>
        /// Types whose localized name is empty are left out of the file.
        /// </summary>
        string CsvResourceTypes =>
            typeProvider.ResourceTypes
                .Select(CsvResourceTypeInfo.Create)
                .Where(typeInfo => typeInfo.FriendlyName.IsNotEmpty())
                .ToEscapedCsv();

        class CsvResourceTypeInfo
        {
            public string TypeName { get; private set; }

            public string FriendlyName { get; private set; }

            public static CsvResourceTypeInfo Create(Type type, ResourceTypeInfo typeInfo) =>
                new()
                {
                    TypeName = type.Name,
                    FriendlyName = typeInfo.LocalizedName
                };
        }
    }
}
