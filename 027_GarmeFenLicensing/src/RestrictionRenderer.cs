using System;
using System.Web;
using Pelvazo.Attributes;
using GarmeFen.Licensing.AccessPointProvider;
using Pelvazo.Licensing.LicenseRestrictions;

namespace GarmeFen.Licensing
{
    /// <summary>
    /// Checks and describes one legacy licence restriction. Renderers for a restriction type are
    /// registered under that type by [ImplementationFor(typeof(TheRestriction))].
    /// </summary>
    [RegisterAllImplementations]
    public interface IRestrictionRenderer
    {
        /// <summary>
        /// Whether the installation meets the restriction; a failed check leaves its reason in the
        /// restriction's FailureReason.
        /// </summary>
        bool IsOkay(Restriction restriction, IAccessPoint accessPoint);

        string Details(Restriction restriction, IAccessPoint accessPoint);

        string HtmlFormattedDetails(Restriction restriction, IAccessPoint accessPoint);

        bool HideInCloud(Restriction restriction);
    }

    /// <summary>
    /// Base of the renderers for one restriction type: by default the restriction is met and its
    /// details are its own InternalDetails.
    /// </summary>
    public abstract class RestrictionRenderer<T> : IRestrictionRenderer where T : Restriction
    {
        public virtual string Details(T restriction, IAccessPoint accessPoint)
        {
            return restriction.InternalDetails;
        }

        protected virtual bool RestrictionSatisfied(T restriction, IAccessPoint accessPoint)
        {
            return true;
        }

        protected virtual bool HideInCloud(T restriction)
        {
            return false;
        }

        bool IRestrictionRenderer.IsOkay(Restriction restriction, IAccessPoint accessPoint)
        {
            return RestrictionSatisfied((T)restriction, accessPoint);
        }

        string IRestrictionRenderer.Details(Restriction restriction, IAccessPoint accessPoint)
        {
            return Details((T)restriction, accessPoint);
        }

        string IRestrictionRenderer.HtmlFormattedDetails(Restriction restriction, IAccessPoint accessPoint)
        {
            return HttpUtility.HtmlEncode(Details((T)restriction, accessPoint) ?? string.Empty)
                .Replace(Environment.NewLine, "<br />");
        }

        bool IRestrictionRenderer.HideInCloud(Restriction restriction)
        {
            return HideInCloud((T)restriction);
        }
    }
}
