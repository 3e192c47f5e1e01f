/*
 * Handles one shape file resource: uploading its JSON, returning it for display, editing its name,
 * description and key property, and downloading it. Upload and download both go through ShapeJson,
 * so an upload replaces what the next download returns.
 */
using System;
using System.Text;
using System.Web;
using System.Web.Mvc;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Portal.Models;
using GarmeFen.Resources.Shapes;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Serialization;

namespace GarmeFen.Portal.Controllers
{
    [ResourceController]
    public class ShapeFileController : Controller
    {
        readonly ShapeFile shapeFile;
        readonly IDownloadNotifier downloadNotifier;
        readonly IBlobFactory blobFactory;
        
        public ShapeFileController(ShapeFile resource, IDownloadNotifier downloadNotifier, IBlobFactory blobFactory)
        {
            shapeFile = resource;
            this.downloadNotifier = downloadNotifier;
            this.blobFactory = blobFactory;
        }

        public JsonNetResult<RawJson> Upload(HttpPostedFileBase file)
        {
            // Any upload that the blob factory does not turn into a JsonBlob is rejected with
            // ArgumentException before the shape file is changed.
            if (!(blobFactory.CreateBlob(file) is JsonBlob jsonBlob)) throw new ArgumentException("file");
            shapeFile.ShapeJson = jsonBlob.Text;
            // The stored text is returned as RawJson, so it is written into the response as JSON
            // rather than as a quoted string.
            return JsonNetResult.Create(new RawJson(shapeFile.ShapeJson));
        }

        public JsonNetResult<ShapeFileViewModel> ShapeJson() => JsonNetResult.Create(new ShapeFileViewModel(shapeFile));

        public void Update(string name, string description, string keyProperty)
        {
            // A null name or description becomes empty, while keyProperty is stored as sent, null
            // included.
            shapeFile.Name.Value = name ?? string.Empty;
            shapeFile.Description.Value = description ?? string.Empty;
            shapeFile.KeyProperty = keyProperty;
        }

        /// <summary>
        /// The notifier receives CreateShapeFile as a callback rather than an already built file.
        /// </summary>
        [HttpGet]
        public FileResult Download() => downloadNotifier.NotifyAfter(CreateShapeFile);

        /// <summary>
        /// The JSON is encoded as UTF-8.
        /// </summary>
        FileResult CreateShapeFile() => File(Encoding.UTF8.GetBytes(shapeFile.ShapeJson), "application/json", new ShapeFileViewModel(shapeFile).FileName);
    }
}
