/*
 * Presents a stored array setting in hydrated form and lets callers add or remove its groups.
 * Groups are hydrated through the injected hydrater on every enumeration, so the wrappers are
 * rebuilt each time. Edits made through those wrappers still reach the stored state objects.
 * AddGroup and RemoveGroup do not edit the list in place; they assign a new list to the state's
 * Groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template
{
	public class HydratedCalculationTemplateArraySetting: IHydratedCalculationTemplateArraySetting
	{
		private CalculationTemplateArraySetting state;
		private ICalculationTemplateSettingHydrater settingHydrater;

		public HydratedCalculationTemplateArraySetting(CalculationTemplateArraySetting state, ICalculationTemplateSettingHydrater settingHydrater)
		{
			this.state = state;
			this.settingHydrater = settingHydrater;
		}

		public string Key
		{
			get { return state.Key; }
		}

		public IEnumerable<HydratedCalculationTemplateSettingGroup> Groups
		{
			// This is lazy. A group hydrated before a later AddGroup or RemoveGroup still holds
			// the settings it was built with.
			get { return state.Groups.Select(HydrateGroup); }
		}

		public void AddGroup(CalculationTemplateSettingGroup state1)
		{
			// The new group goes at the end, so groups keep their insertion order. Appending a
			// group whose Id already exists gives two groups that a single RemoveGroup would both
			// remove.
			state.Groups = state.Groups.Append(state1).ToList();
		}

		public void RemoveGroup(Guid groupId)
		{
			// Every group with this Id is dropped. With an unknown Id the contents stay the same,
			// although the list is still replaced by a copy.
			state.Groups = state.Groups.Where(g => g.Id != groupId).ToList();
		}

		private HydratedCalculationTemplateSettingGroup HydrateGroup(CalculationTemplateSettingGroup group)
		{
			return new HydratedCalculationTemplateSettingGroup(group.Id, group.Settings.Select(settingHydrater.Hydrate).ToList());
		}
	}

	/// <summary>
	/// A read-only hydrated group. Enumerating it yields the settings in stored order, and its Id
	/// is the value RemoveGroup expects.
	/// </summary>
	public class HydratedCalculationTemplateSettingGroup: IEnumerable<IHydratedCalculationTemplateSetting>
	{
		private IReadOnlyList<IHydratedCalculationTemplateSetting> settings;

		public HydratedCalculationTemplateSettingGroup(Guid id, IReadOnlyList<IHydratedCalculationTemplateSetting> settings)
		{
			this.settings = settings;
			Id = id;
		}

		public Guid Id { get; }

		[MustDisposeResource]
		public IEnumerator<IHydratedCalculationTemplateSetting> GetEnumerator()
		{
			return settings.GetEnumerator();
		}

		[MustDisposeResource]
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
