/*
 * Defines a hidden resource type holding an ordered list of icon mappings, each pairing an image
 * blob reference with a maximum value. A number is mapped to an icon by scanning that list. Three
 * fixed Guids identify default sets: one for status, and two for trends where more or less is
 * better. The default status set also serves as the fallback when the list is empty. Each icon's
 * image is reported as a required reference.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Drawing.Drawing2D;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Resources.Blobs;
using GarmeFen.Core;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Localization;
using GarmeFen.Resources.Themes;
using Pelvazo.JsonSerialization;
using Pelvazo.Serialization;
using System.Collections.Generic;

namespace GarmeFen.Resources.Scorecards
{
    [Serializable]
    [ResourceTypeInfo(typeof(StatusIconSetTypeInfo))]
    public class StatusIconSet : Resource
    {
        public const string StatusIconSetTypeName = "StatusIconSet";

        /// <summary>
        /// Returns a new reference to the fixed default status set on every access.
        /// </summary>
        public static ResourceReference<StatusIconSet> DefaultStatusIcons
        {
            get
            {
                return new ResourceReference<StatusIconSet>(new Guid("3f5d6a0e-ca86-4779-b365-1c30849556dc"));
            }
        }

        public static ResourceReference<StatusIconSet> DefaultTrendMoreIsBetter
        {
            get
            {
                return new ResourceReference<StatusIconSet>(new Guid("e8de6ece-17b6-4365-9a8f-ff96a38e1c64"));
            }
        }

        public static ResourceReference<StatusIconSet> DefaultTrendLessIsBetter
        {
            get
            {
                return new ResourceReference<StatusIconSet>(new Guid("47d67e85-6dde-4d4c-ab22-64860f24d4c4"));
            }
        }

        private List<IconValueMapping> _icons = new List<IconValueMapping>();

        #region Resource

        /// <summary>
        /// Adds each mapping's icon reference, duplicates included, to the base references.
        /// </summary>
        public override IReadOnlyList<IResourceReference> GetRequiredResourceReferences()
        {
            Contract.Assume(Icons != null, "Deserializer should have prevented this from being null");
            return base.GetRequiredResourceReferences().Concat(Icons.Select(i => i.Icon)).ToArray();
        }

        #endregion

        #region Properties and Methods

        public List<IconValueMapping> Icons
        {
            get
            {
                return _icons;
            }
            [ForXmlSerializationOnly]
            set
            {
                _icons = value;
            }
        }

        /// <summary>
        /// Returns the icon of the first mapping whose MaximumValue is at least the given value.
        /// The scan follows list order and does no sorting, and a value above every maximum gets
        /// the last icon. Example: with maxima 0.3, 0.6 and 1.0, a value of 0.5 gets the second
        /// icon and a value of 2 gets the third. An empty list falls back to the last icon of the
        /// default status set, loaded through ResourceForWrite.
        /// </summary>
        public ResourceReference<ImageBlob> GetIconForValue(double value)
        {
            if (_icons.Any())
            {
                foreach (var icon in _icons)
                {
                    if (value <= icon.MaximumValue)
                    {
                        return icon.Icon;
                    }
                }
                return _icons.Last().Icon;
            }
            return DefaultStatusIcons.ResourceForWrite.Icons.Last().Icon;
        }

        #endregion
    }

    [Serializable]
    public class IconValueMapping
    {
        public double MaximumValue { get; set; }
        public ResourceReference<ImageBlob> Icon { get; set; }
        public Guid Id { get; set; }
    }

    public class StatusIconSetTypeInfo : ResourceTypeInfo
    {
        public override Version CurrentSchemaVersion
        {
            // Schema 2.0 is current; upgrades are accepted from 1.0.
            get { return new Version(2, 0); }
        }

        public override Version MinimumUpgradableSchemaVersion
        {
            get { return new Version(1, 0); }
        }

        public override string LocalizedName
        {
            get { return ResourceText.TypeName_StatusIconSet; }
        }

        public override bool IsVisible
        {
            // This type is never listed among the visible resource types.
            get { return false; }
        }
    }
}
