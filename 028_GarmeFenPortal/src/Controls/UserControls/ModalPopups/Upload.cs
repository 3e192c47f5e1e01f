/*
 * Page that takes one posted file, turns it into a blob through BlobFactory.Static and keeps it in
 * Session under a fresh GUID. It writes that GUID into the sessionKey hidden field. When no file
 * was posted or creating the blob fails, sessionKey gets Guid.Empty instead.
 */
using System;
using GarmeFen.Core.Resources.Blobs;
using Pelvazo.Exceptions;
using GarmeFen.Portal.Pages;

namespace GarmeFen.Portal.Controls.UserControls.ModalPopups
{
    public class Upload : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.HiddenField errorMessage;
        protected System.Web.UI.WebControls.HiddenField sessionKey;
        protected System.Web.UI.WebControls.FileUpload fileUpload;
        protected System.Web.UI.WebControls.Button doUpload;

        public Upload()
        {
        }

        protected void DoUpload_Click(object sender, EventArgs e)
        {
            if (fileUpload.HasFile)
            {
                try
                {
                    var blob = BlobFactory.Static.CreateBlob(new System.Web.HttpPostedFileWrapper(fileUpload.PostedFile));
                    var key = Guid.NewGuid();
                    // The same string is the hidden field value and the Session key, so the
                    // rendered value locates the stored blob.
                    this.sessionKey.Value = key.ToString();
                    Session[key.ToString()] = blob;
                }
                catch (Exception ex)
                {
                    // Only a LocalizedException fills errorMessage; other exceptions leave it
                    // unchanged.
                    if (ex is LocalizedException localizedException)
                    {
                        errorMessage.Value = localizedException.AdvancedErrorMessage;
                    }

                    this.sessionKey.Value = Guid.Empty.ToString();
                }
            }
            else
            {
                this.sessionKey.Value = Guid.Empty.ToString();
            }
        }
    }
}
