/*
 * Reshapes a SolutionResource when moving from 2015.0.0 to 2015.0.1; other resource types come
 * back unchanged. Upload metadata moves out of ModelContent or AnalyticsContent to the top level
 * under new names. Both content elements are then replaced by flat elements holding only their
 * Content text, and a DevelopmentFolderResourceReference and ShouldLicense false are appended.
 * ModelContent and AnalyticsContent must both be present, and ModelContent must have a Content
 * child.
 */
using System;
using System.Xml.Linq;

using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.SolutionResource
{
    public class FromV2015P0R0SolutionResourceUpgrader : ResourceUpgrade
    {
        #region Overrides
        
        public override Version FromVersion
        {
            get { return new Version("2015.0.0"); }
        }


        public override Version ToVersion
        {
            get { return new Version("2015.0.1"); }
        }
        
        
        public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
        {
            if (ResourceXml.ResourceTypeName(resourceXml) != "SolutionResource")
            {
                return new ResourceUpgradeResult(resourceXml);
            }

            var modelContent = resourceXml.Element("ModelContent");
            var analyticsContent = resourceXml.Element("AnalyticsContent");
            
            var uploadBy = GetElementFromUploadContent(modelContent, analyticsContent, "UploadBy");
            if (uploadBy != null)
            {
                // Removing before Add moves the element. Adding an element that still has a parent
                // would add a copy and leave the original in place.
                uploadBy.Remove();
                uploadBy.Name = "UpdatedBy";
                resourceXml.Add(uploadBy);
                
                // UploadTime is looked up on its own, so it may come from a different parent than
                // UploadBy; it must exist whenever UploadBy does.
                var uploadTime = GetElementFromUploadContent(modelContent, analyticsContent, "UploadTime");
                uploadTime.Remove();
                uploadTime.Name = "UpdateTime";
                resourceXml.Add(uploadTime);
            }
            
            var modelContentContent = modelContent.Element("Content");
            modelContent.Remove();
            // Value flattens the Content element to its text, dropping any child markup.
            resourceXml.Add(new XElement("ModelContent", modelContentContent.Value));

            var analyticsContentContent = analyticsContent.Element("Content");
            analyticsContent.Remove();
            // AnalyticsContent is always removed, but it is added back only when it had a Content
            // child.
            if (analyticsContentContent != null)
            {
                resourceXml.Add(new XElement("AnalyticsContent", analyticsContentContent.Value));
            }

            resourceXml.Add(DevelopmentFolderElement);
            resourceXml.Add(new XElement("ShouldLicense", false));
            
            return new ResourceUpgradeResult(resourceXml);
        }
        
        
        /// <summary>
        /// ModelContent's child wins. AnalyticsContent's child is used only when ModelContent has
        /// none, and null is returned when neither has it.
        /// </summary>
        private static XElement GetElementFromUploadContent(XElement modelContent, XElement analyticsContent, string elementName)
        {
            var element = modelContent.Element(elementName);
            var analyticsElement = analyticsContent.Element(elementName);
            if (element == null)
            {
                element = analyticsElement;
            }

            return element;
        }


        /// <summary>
        /// Parses a new element on every read, so each Add gets its own parentless instance.
        /// </summary>
        private static XElement DevelopmentFolderElement
        {
            get
            {
                return XElement.Parse(
@"<DevelopmentFolderResourceReference ResourceTypeName=""Folder"" ReferenceType=""Persisted"" FolderPath="""" Id=""{00000000-0000-0000-0000-000000000000}"">
    <LocalizableString xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" DefaultCulture=""en-US"" DefaultCultureValue="""">
      <CultureStrings xmlns=""urn:Schemas-Pelvazo-BI-LocalizableString"">
        <CultureString Culture=""en-US"" Value="""" LowerValue="""" />
      </CultureStrings>
    </LocalizableString>
    <DisconnectedResourceOfFolder xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xsi:nil=""true"" />
  </DevelopmentFolderResourceReference>");
            }
        }
        
        #endregion
    }
}
