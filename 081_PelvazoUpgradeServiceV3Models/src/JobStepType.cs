/*
 * Names the kind of action a job step performs, as an open, string-backed set of values. The nine
 * static fields cover notification, email, HTTP, tenant update, host start and stop, stopping a
 * host for maintenance, and setting or removing tenant draining mode. The implicit conversion from
 * string also admits any other name. Comparisons, hashing and both string conversions all work on
 * the single wrapped string, and JSON handling goes through the converter named in the attribute.
 */
using System;
using Newtonsoft.Json;

namespace Pelvazo.UpgradeService.V3.Models
{
    [JsonConverter(typeof(JobStepTypeConverter))]
    public partial struct JobStepType : IEquatable<JobStepType>
    {
        public static readonly JobStepType Notification = "Notification";
        public static readonly JobStepType Email = "Email";
        public static readonly JobStepType Http = "Http";
        public static readonly JobStepType UpdateTenant = "UpdateTenant";
        public static readonly JobStepType StartHost = "StartHost";
        public static readonly JobStepType StopHost = "StopHost";
        public static readonly JobStepType StopHostForMaintenance = "StopHostForMaintenance";
        public static readonly JobStepType SetTenantDrainingMode = "SetTenantDrainingMode";
        public static readonly JobStepType RemoveTenantDrainingMode = "RemoveTenantDrainingMode";
    }
    public partial struct JobStepType
    {
        private readonly string UnderlyingValue;

        private JobStepType(string underlyingValue)
        {
            UnderlyingValue = underlyingValue;
        }

        public override string ToString()
        {
            return UnderlyingValue == null ? null : UnderlyingValue.ToString();
        }
        public bool Equals(JobStepType e)
        {
            // Uses a case-sensitive ordinal match, so a value built from "http" is not equal to
            // Http, and text must keep its exact casing to match a static field.
            return UnderlyingValue.Equals(e.UnderlyingValue);
        }
    }

    public partial struct JobStepType
    {
        public static implicit operator JobStepType(string value)
        {
            return new JobStepType(value);
        }

        public static implicit operator string(JobStepType e)
        {
            return e.UnderlyingValue;
        }
    }
    public partial struct JobStepType
    {
        public static bool operator ==(JobStepType e1, JobStepType e2)
        {
            return e2.Equals(e1);
        }

        public static bool operator !=(JobStepType e1, JobStepType e2)
        {
            return !e2.Equals(e1);
        }

        public override bool Equals(object obj)
        {
            // Returns false for boxed values of any other type, including a plain string, even
            // when the text is identical.
            return obj is JobStepType && Equals((JobStepType)obj);
        }

        public override int GetHashCode()
        {
            return UnderlyingValue.GetHashCode();
        }
    }
}
