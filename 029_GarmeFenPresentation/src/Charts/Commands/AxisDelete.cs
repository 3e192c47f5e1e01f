/*
 * Deletes one chart axis as an undoable command and puts it back on revert. On first use the
 * command picks an X or Y remover from `AxisIndex` and keeps it, so `Revert` reads the state that
 * `Execute` recorded. `RemoveAxis` saves the axis and its position, then removes it from the
 * group. It then moves each series that used that axis onto the primary axis, saving the old id.
 * `Revert` puts the axis back at the saved position and restores those ids, so it must follow a
 * `RemoveAxis` call on the same remover.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.Charts;
using Pelvazo.Collections;

namespace GarmeFen.Presentation.Charts.Commands
{
	public class AxisDeleteCommand : AxisCommand
	{
		AxisRemover _axisRemover;

		public AxisDeleteCommand(ChartAppearanceSettings appearanceSettings) : base(appearanceSettings) { }

		AxisRemover AxisRemover
		{
			// The remover is built once and cached. A fresh remover in `Revert` would have no
			// removed axis or saved series ids to restore.
			get { return _axisRemover ?? (_axisRemover = CreateAxisRemover()); }
		}

		AxisRemover CreateAxisRemover()
		{
			// Any index other than X is treated as a Y axis.
			if (!IsXAxis)
				return new YAxisRemover(AppearanceSettings);

			return new XAxisRemover(AppearanceSettings);
		}

		bool IsXAxis
		{
			get { return AxisIndex == AxisIndex.X; }
		}

		public override void Execute()
		{
			AxisRemover.RemoveAxis(AxisId);
		}

		public override void Revert()
		{
			AxisRemover.Revert();
		}
	}

	abstract class AxisRemover
	{
		protected readonly ChartAppearanceSettings Appearance;
		/// <summary>
		/// These fields are written by `RemoveAxis` and read by `Revert`.
		/// </summary>
		ChartAxis _removedAxis;
		int _removedAxisIndex;
		/// <summary>
		/// Maps each reassigned series to the axis id it had before it was moved to the primary
		/// axis.
		/// </summary>
		readonly Dictionary<SeriesAppearance, System.Guid> _previousSeriesAxisIds;

		protected abstract System.Guid PrimaryAxisId { get; }

		protected AxisRemover(ChartAppearanceSettings appearance)
		{
			Appearance = appearance;
			_previousSeriesAxisIds = new Dictionary<SeriesAppearance, System.Guid>();
		}

		protected abstract ChartAxisGroup AxisGroup { get; }
		protected abstract void SetAxisId(SeriesAppearance series, System.Guid newId);
		protected abstract System.Guid GetAxisId(SeriesAppearance series);

		public void RemoveAxis(System.Guid axisId)
		{
			ChartAxisGroup axisGroup = AxisGroup;
			_removedAxis = axisGroup.Get(axisId);
			// The position is taken before removal so `Revert` can restore the original order.
			_removedAxisIndex = axisGroup.AxisCollection.IndexOf(_removedAxis);
			axisGroup.Remove(axisId);

			// The filter compares each series with the deleted id before reassignment, so only
			// series that used the deleted axis are saved and moved.
			Appearance.Series.All.Where(s => GetAxisId(s) == axisId)
				.ForEach(s =>
						{
							_previousSeriesAxisIds[s] = GetAxisId(s);
							SetAxisId(s, PrimaryAxisId);
						});
		}

		public void Revert()
		{
			ChartAxisCollection axisCollection = AxisGroup.AxisCollection;
			// When the removed axis was last, the count now equals its old index and it is
			// appended. For example, removing C from [A, B, C] leaves a count of 2 at index 2.
			// Removing B instead leaves a count of 2 at index 1, so B is inserted back at 1.
			if (axisCollection.Count == _removedAxisIndex)
				axisCollection.Add(_removedAxis);
			else
				axisCollection.Insert(_removedAxisIndex, _removedAxis);

			// Each saved series gets back the axis id it held before removal.
			_previousSeriesAxisIds.ForEach(s => SetAxisId(s.Key, s.Value));
		}
	}

	class XAxisRemover : AxisRemover
	{
		public XAxisRemover(ChartAppearanceSettings appearance) : base(appearance) { }

		protected override System.Guid PrimaryAxisId
		{
			get { return XChartAxisGroup.PrimaryXAxisId; }
		}

		protected override void SetAxisId(SeriesAppearance series, System.Guid newId)
		{
			series.XAxisId = newId;
		}

		protected override System.Guid GetAxisId(SeriesAppearance series)
		{
			return series.XAxisId;
		}

		protected override ChartAxisGroup AxisGroup
		{
			get { return Appearance.XAxes; }
		}
	}

	class YAxisRemover : AxisRemover
	{
		public YAxisRemover(ChartAppearanceSettings appearance) : base(appearance) { }

		protected override System.Guid PrimaryAxisId
		{
			get { return YChartAxisGroup.PrimaryYAxisId; }
		}

		protected override void SetAxisId(SeriesAppearance series, System.Guid newId)
		{
			series.YAxisId = newId;
		}

		protected override System.Guid GetAxisId(SeriesAppearance series)
		{
			return series.YAxisId;
		}

		protected override ChartAxisGroup AxisGroup
		{
			get { return Appearance.YAxes; }
		}
	}
}
