/*
 * Wizard version record deserialized from a cube annotation, with checks of the stored version
 * against the supported one. Equality and hashing use SourceName and Version only, ignoring
 * SourceVersion.
 */
using System;
using System.Xml.Serialization;

namespace ObmeDor.MigrationAssistant.CubeXpress
{
    [XmlType("WizardVersion")]
    public class CubeVersion
    {
        public const string V2500 = "2.5.0.0";
        public static readonly Version LatestVersion = new Version("2.5.0.0");

        public CubeVersion()
        {
        }

        /// <summary>
        /// The convenience constructors funnel into the four-argument one. String forms are parsed
        /// with new Version, which throws on a malformed string.
        /// </summary>
        public CubeVersion(string sourceType, string version)
            : this(sourceType, null, version)
        {
        }

        public CubeVersion(string sourceType, Version version)
            : this(sourceType, null, version)
        {
        }

        public CubeVersion(string sourceType, string sourceVersion, string version)
            : this(sourceType, sourceVersion, new Version(version))
        {
        }

        public CubeVersion(string sourceType, string sourceVersion, Version version)
        {
            SourceName = sourceType;
            SourceVersion = sourceVersion;
            Version = version;
        }

        public string SourceName { get; set; }
        public string SourceVersion { get; set; }
        public Pelvazo.Serialization.StringSerializable<Version> Version { get; set; }

        public bool VersionCurrent
        {
            get { return Version.Value == LatestVersion; }
        }

        public bool VersionNeedsUpgrade
        {
            get { return Version.Value < LatestVersion; }
        }

        public bool VersionTooOld
        {
            get { return Version.Value < new Version(V2500); }
        }

        public bool VersionTooNew
        {
            get { return Version.Value > LatestVersion; }
        }

        public override bool Equals(object obj)
        {
            // Checks identity, null and exact runtime type before comparing fields, so an instance
            // of a subclass never equals a CubeVersion.
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (ReferenceEquals(obj, null))
            {
                return false;
            }

            if (GetType() != obj.GetType())
            {
                return false;
            }

            CubeVersion other = (CubeVersion)obj;
            return SourceName == other.SourceName
                && Version == other.Version;
        }

        public override int GetHashCode()
        {
            return SourceName.GetHashCode() ^
                Version.GetHashCode();
        }
    }
}
