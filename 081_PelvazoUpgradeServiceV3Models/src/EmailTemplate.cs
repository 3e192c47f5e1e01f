/*
 * Wraps an email template name in a string-backed struct. The two static fields are the known
 * names, and the implicit string conversions let callers pass plain strings in and read the raw
 * name back out; names not in that list are accepted as well. Equality, the == and != operators
 * and the hash code all come from the wrapped string, so equal values also hash alike as
 * dictionary keys. JSON handling goes through the converter named in the attribute.
 */
using System;
using Newtonsoft.Json;

namespace Pelvazo.UpgradeService.V3.Models
{
    [JsonConverter(typeof(EmailTemplateConverter))]
    public partial struct EmailTemplate : IEquatable<EmailTemplate>
    {
        public static readonly EmailTemplate NotifyIn24Hours = "NotifyIn24Hours";
        public static readonly EmailTemplate SubjectMessage = "SubjectMessage";
    }
    public partial struct EmailTemplate
    {
        private readonly string UnderlyingValue;

        private EmailTemplate(string underlyingValue)
        {
            UnderlyingValue = underlyingValue;
        }

        public override string ToString()
        {
            return UnderlyingValue == null ? null : UnderlyingValue.ToString();
        }
        public bool Equals(EmailTemplate e)
        {
            return UnderlyingValue.Equals(e.UnderlyingValue);
        }
    }

    public partial struct EmailTemplate
    {
        public static implicit operator EmailTemplate(string value)
        {
            return new EmailTemplate(value);
        }

        public static implicit operator string(EmailTemplate e)
        {
            // Returns the stored text unchanged, so converting SubjectMessage back yields
            // "SubjectMessage".
            return e.UnderlyingValue;
        }
    }
    public partial struct EmailTemplate
    {
        public static bool operator ==(EmailTemplate e1, EmailTemplate e2)
        {
            return e2.Equals(e1);
        }

        public static bool operator !=(EmailTemplate e1, EmailTemplate e2)
        {
            return !e2.Equals(e1);
        }

        public override bool Equals(object obj)
        {
            return obj is EmailTemplate && Equals((EmailTemplate)obj);
        }

        public override int GetHashCode()
        {
            return UnderlyingValue.GetHashCode();
        }
    }
}
