/*
 * Holds one entry of an ExpressionTemplate's ExpectedErrors list: localizable ErrorMatch text,
 * advanced and simple messages, and a HelpLink string marked CanBeNull, so callers must allow it
 * to be null.
 */
using System;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using Pelvazo.Serialization;


namespace Pelvazo.Query.QueryParts.ExpressionTemplates
{
    [Serializable]
    [PreviousTypeName("Pelvazo.Olap.Query.ExpectedError, GarmeFen.Resources")]
    [PreviousTypeName("Pelvazo.Query.QueryParts.ExpressionTemplates.ExpectedError, Pelvazo.Query")]
    public class ExpectedError
    {
        public LocalizableString ErrorMatch { get; set; }

        public LocalizableString AdvancedErrorMessage { get; set; }

        public LocalizableString SimpleErrorMessage { get; set; }

        [CanBeNull]
        public string HelpLink { get; set; }

    }
}
