/*
 * Base for hidden, non-exportable, non-pastable sub-resources that may only sit inside a
 * ModelResource. Subclasses supply their steps through RegularUpgrades. The sealed Upgrades
 * property hands each step out wrapped in NoLoggingUpgrade, which forwards every member to the
 * wrapped step but swaps in NullUpgradeMessageLogger, so messages from upgrading or downgrading
 * these resources are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources.TypeInfo
{
	public abstract class PublishedSubResourceTypeInfo : ResourceTypeInfo
	{
		protected abstract IEnumerable<IResourceUpgrade> RegularUpgrades { get; }

		public override string LocalizedName
		{
			get { return string.Empty; }
		}

		public override bool IsVisible
		{
			get { return false; }
		}

		public override bool IsExportable
		{
			get { return false; }
		}

		public override bool CanBePasted
		{
			get { return false; }
		}

		public override bool CanBeTopLevelResource
		{
			get { return false; }
		}

		public override IEnumerable<Type> AllowedContainerTypes
		{
			get { yield return typeof(ModelResource); }
		}

		public sealed override IEnumerable<IResourceUpgrade> Upgrades
		{
			// Select is lazy, so each enumeration builds fresh wrappers around whatever
			// RegularUpgrades yields at that moment. Sealing prevents subclasses from bypassing
			// the wrapper.
			get { return RegularUpgrades.Select(u => new NoLoggingUpgrade(u)); }
		}

		private class NoLoggingUpgrade : IResourceUpgrade
		{
			private IResourceUpgrade upgrade;

			public NoLoggingUpgrade(IResourceUpgrade upgrade)
			{
				this.upgrade = upgrade;
			}

			public Version FromVersion
			{
				get { return upgrade.FromVersion; }
			}

			public Version ToVersion
			{
				get { return upgrade.ToVersion; }
			}

			public IEnumerable<VersionSpecificResource> Prerequisites
			{
				get { return upgrade.Prerequisites; }
			}

			public IEnumerable<VersionSpecificResource> NewResources
			{
				get { return upgrade.NewResources; }
			}

			public ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
			{
				// The caller's logger is ignored, and a new discarding logger is passed instead;
				// the result is returned unchanged.
				return upgrade.Upgrade(resourceXml, new NullUpgradeMessageLogger(), resourceXmlProvider);
			}

			public ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion, IUpgradeMessageLogger logger)
			{
				return upgrade.Downgrade(resourceXml, exportVersion, new NullUpgradeMessageLogger());
			}
		}

		private class NullUpgradeMessageLogger : IUpgradeMessageLogger
		{
			/// <summary>
			/// Empty body, so every message is discarded.
			/// </summary>
			public void Log(UpgradeMessage message)
			{
			}
		}
	}
}
