/*
 * Maps an exception to the view model of a troubleshooting page. Build tests the exception against
 * five specific types in a fixed order through BuildFor, and the first match chooses an overload
 * of BuildViewModel; anything else gets the generic model, and a null exception gets the default
 * model. Several models take one of two forms depending on the cloud setting: outside the cloud
 * the heading image is a data URI from an embedded image, while in the cloud it is a content URL
 * to an SVG and some messages are hidden.
 */
using System;
using GarmeFen.Core;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Pages;
using GarmeFen.Portal.Pages.Diagnostics;
using GarmeFen.Resources;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.Authentication;
using Pelvazo.Exceptions;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Models
{
    public class TroubleshootViewModelBuilder : ITroubleshootViewModelBuilder
    {
        private readonly IUnauthorizedUserMessageBuilder unauthorizedUserMessageBuilder;
        private readonly IDataUriImageUrlBuilder imageUrlBuilder;
        private readonly IIsInCloudSetting isInCloud;
        private readonly IContentUrlResolver contentUrlResolver;

        public TroubleshootViewModelBuilder(IUnauthorizedUserMessageBuilder unauthorizedAccessMessageBuilder, IDataUriImageUrlBuilder imageUrlBuilder, IIsInCloudSetting isInCloud, IContentUrlResolver contentUrlResolver)
        {
            unauthorizedUserMessageBuilder = unauthorizedAccessMessageBuilder;
            this.imageUrlBuilder = imageUrlBuilder;
            this.isInCloud = isInCloud;
            this.contentUrlResolver = contentUrlResolver;
        }

        /// <summary>
        /// A null exception skips the type tests and yields the fixed default message.
        /// </summary>
        public TroubleshootViewModel Build(Exception exception)
        {
            if (exception == null)
            {
                return BuildDefaultViewModel();
            }

            // Each BuildFor call receives the BuildViewModel overload whose parameter is its T. If
            // an exception is an instance of more than one listed type, the earlier test wins, and
            // the last line handles every exception that matched none.
            return BuildFor<InvalidBrowserException>(exception, BuildViewModel)
                   ?? BuildFor<DiagnosticException>(exception, BuildViewModel)
                   ?? BuildFor<UnauthorizedUserException>(exception, BuildViewModel)
                   ?? BuildFor<NotFoundException>(exception, BuildViewModel)
                   ?? BuildFor<TokenExpiredException>(exception, BuildViewModel)
                   ?? BuildViewModel(exception);
        }

        /// <summary>
        /// Returns null for an exception that is not a T so the ?? chain moves on; this relies on
        /// build never returning null for a match.
        /// </summary>
        private static TroubleshootViewModel? BuildFor<T>(System.Exception exception, Func<T, TroubleshootViewModel> build)
            where T : Exception
        {
            if (exception is not T tException)
            {
                return null;
            }

            return build(tException);
        }

        /// <summary>
        /// Falls back to the error image when Icon is null and to the generic heading when Heading
        /// is null or empty, for example Heading "" shows the "error occurred" text.
        /// </summary>
        private TroubleshootViewModel BuildViewModel(DiagnosticException exception)
        {
            return new TroubleshootViewModel
            {
                HeadingImage = imageUrlBuilder.BuildUrl(exception.Icon ?? TroubleshootErrorImage),
                Heading = exception.Heading.NullIfEmpty() ?? DiagnosticText.Troubleshoot_aspx_Label_ErrorOccurred,
                Message = exception.Message,
                StepsToResolveImageUrl = imageUrlBuilder.BuildUrl(TroubleshootStepsToResolveImage),
                StepsToResolve = exception.StepsToResolve,
                ShowRetryButton = exception.ShowRetryButton,
                RetryUrl = exception.RetryUrl,
                HideGoBackMessage = exception.HideGoBackMessage,
                HideInvestigationMessage = exception.HideInvestigationMessage,
                ShowLogOutButton = exception.ShowLogOutButton
            };
        }

        /// <summary>
        /// Copies the exception's own icon, heading and steps, and always hides both the go-back
        /// and the investigation messages.
        /// </summary>
        private TroubleshootViewModel BuildViewModel(InvalidBrowserException exception)
        {
            return new TroubleshootViewModel
            {
                HeadingImage = imageUrlBuilder.BuildUrl(exception.Icon),
                Heading = exception.Heading,
                Message = exception.Message,
                StepsToResolveImageUrl = imageUrlBuilder.BuildUrl(TroubleshootStepsToResolveImage),
                StepsToResolve = exception.StepsToResolve,
                ShowRetryButton = exception.ShowRetryButton,
                RetryUrl = exception.RetryUrl,
                ShowLogOutButton = exception.ShowLogOutButton,
                HideGoBackMessage = true,
                HideInvestigationMessage = true
            };
        }

        /// <summary>
        /// The exception's content is not read; the page always shows the fixed link-expired
        /// heading and message.
        /// </summary>
        private TroubleshootViewModel BuildViewModel(TokenExpiredException exception)
        {
            return new TroubleshootViewModel
            {
                HeadingImage = imageUrlBuilder.BuildUrl(TroubleshootErrorImage), 
                Heading = PageText.MessageHeader_LinkExpired,
                Message = PageText.Message_LinkExpired
            };
        }

        /// <summary>
        /// In both forms the message comes from the unauthorized-user builder, falling back to the
        /// exception's message when the builder returns null; the cloud form also hides the
        /// investigation message.
        /// </summary>
        private TroubleshootViewModel BuildViewModel(UnauthorizedUserException exception)
        {
            return !isInCloud.Value ? new TroubleshootViewModel
            {
                HeadingImage = imageUrlBuilder.BuildUrl(InvalidUserImage),
                Heading = PageText.MessageHeader_NotPelvazoUser,
                Message = unauthorizedUserMessageBuilder.Build() ?? exception.Message,
                HideGoBackMessage = true
            } : new TroubleshootViewModel
            {
                HeadingImage = contentUrlResolver.Create(PortalContent.Images_NoUserAccess_svg),
                Heading = PageText.MessageHeader_NotPelvazoUser,
                Message = unauthorizedUserMessageBuilder.Build() ?? exception.Message,
                HideInvestigationMessage = true,
                HideGoBackMessage = true
            };
        }

        /// <summary>
        /// Uses the exception's message under the not-found heading and offers the home button.
        /// </summary>
        private TroubleshootViewModel BuildViewModel(NotFoundException exception)
        {
            return new TroubleshootViewModel
            {
                HeadingImage = imageUrlBuilder.BuildUrl(TroubleshootErrorImage),
                Heading = PageText.Message_NotFound,
                Message = exception.Message,
                ShowHomeButton = true
            };
        }

        /// <summary>
        /// Outside the cloud the raw message is shown sanitized with a heading and a home button;
        /// in the cloud the localized message is sanitized and no heading is set.
        /// </summary>
        private TroubleshootViewModel BuildViewModel(Exception exception)
        {
            return !isInCloud.Value ? new TroubleshootViewModel
            {
                HeadingImage = imageUrlBuilder.BuildUrl(TroubleshootErrorImage), 
                Heading = DiagnosticText.Troubleshoot_aspx_Label_ErrorOccurred, 
                Message = exception.Message.Sanitize(),
                ShowHomeButton = true
            } : new TroubleshootViewModel
            {
                HeadingImage = contentUrlResolver.Create(PortalContent.Images_GeneralError_svg),
                Message = exception.GetLocalizedMessage().Sanitize()
            };
        }

        /// <summary>
        /// Uses the same default message in both forms; only the cloud form omits the heading.
        /// </summary>
        private TroubleshootViewModel BuildDefaultViewModel()
        {
            return !isInCloud.Value ? new TroubleshootViewModel
            {
                HeadingImage = imageUrlBuilder.BuildUrl(TroubleshootErrorImage),
                Heading = DiagnosticText.Troubleshoot_aspx_Label_ErrorOccurred,
                Message = DiagnosticText.Troubleshoot_aspx_Label_DefaultMessage,
            } : new TroubleshootViewModel
            {
                HeadingImage = contentUrlResolver.Create(PortalContent.Images_GeneralError_svg),
                Message = DiagnosticText.Troubleshoot_aspx_Label_DefaultMessage
            };
        }

        /// <summary>
        /// Each read creates a new EmbeddedImage from the assembly of ResourceNames, with a
        /// resource name made of the namespace of DiagnosticText and a file name.
        /// </summary>
        private static EmbeddedImage InvalidUserImage => new(typeof(ResourceNames).Assembly, $"{typeof(DiagnosticText).Namespace}.UserInvalidError.png");
        private static EmbeddedImage TroubleshootErrorImage => new(typeof(ResourceNames).Assembly, $"{typeof(DiagnosticText).Namespace}.TroubleshootError.svg");
        private static EmbeddedImage TroubleshootStepsToResolveImage => new(typeof(ResourceNames).Assembly, $"{typeof(DiagnosticText).Namespace}.TroubleshootStepsToResolve.svg");
    }
}
