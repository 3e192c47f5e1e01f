/*
 * Keeps a list of print header sizes aligned with header slots when blank header nodes move. Old
 * and new blank positions are paired by level after sorting by index. Each pair then inserts
 * default-size entries or removes entries, in place, so the old blank lands at its new index. A
 * running delta carries earlier shifts into later pairs.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets {
	public class PrintHeaderSizeRearranger {
		private IEnumerable<HeaderPosition> _oldBlankPositions;
		private IEnumerable<HeaderPosition> _newBlankPositions;

		public PrintHeaderSizeRearranger(IEnumerable<HeaderPosition> oldBlankPositions,
			IEnumerable<HeaderPosition> newBlankPositions) {
			_oldBlankPositions = oldBlankPositions;
			_newBlankPositions = newBlankPositions;
		}

		public void UpdateSizesForNewBlankNodePositions(List<float> sizes, float defaultSize) {
			var positionDelta = 0;
			foreach(var posPair in PositionsMatchedByLevel) {
				// Example: old blanks at 2 and 5, new at 4 and 5. The first pair inserts two
				// defaults at index 2, giving a delta of 2. The second maps 5 to 7 and removes
				// entries 5 and 6, giving a delta of 0.
				var adjustedPosition = posPair.OldPosition.Index + positionDelta;
				var adjustmentAmount = posPair.NewPosition.Index - adjustedPosition;
				positionDelta += adjustmentAmount;
				if(adjustmentAmount < 0) {
					var removeAmount = -adjustmentAmount;
					// Drops the entries just before the blank. adjustedPosition must be at least
					// removeAmount, or RemoveRange throws.
					sizes.RemoveRange(adjustedPosition - removeAmount, removeAmount);
				} else if(adjustmentAmount > 0) sizes.InsertRange(adjustedPosition,
					Enumerable.Repeat(defaultSize, adjustmentAmount));
			}
		}

		/// <summary>
		/// Both sides advance together after each pair. On a level mismatch, the side with the
		/// higher level number skips ahead, and unmatched entries are dropped. Iteration ends as
		/// soon as either side runs out.
		/// </summary>
		private IEnumerable<HeaderPositionPair> PositionsMatchedByLevel {
			get {
				using(var oldEnumerator = _oldBlankPositions.OrderBy(p => p.Index).GetEnumerator())
				using(var newEnumerator = _newBlankPositions.OrderBy(p => p.Index).GetEnumerator()) {
					while(oldEnumerator.MoveNext() && newEnumerator.MoveNext()) {
						while(newEnumerator.Current.LevelNumber > oldEnumerator.Current.LevelNumber)
							if(!newEnumerator.MoveNext()) yield break;
						while(oldEnumerator.Current.LevelNumber > newEnumerator.Current.LevelNumber)
							if(!oldEnumerator.MoveNext()) yield break;
						yield return new HeaderPositionPair(oldEnumerator.Current, newEnumerator.Current);
					}
				}
			}
		}

		private class HeaderPositionPair {
			public HeaderPositionPair(HeaderPosition oldPosition, HeaderPosition newPosition) {
				OldPosition = oldPosition;
				NewPosition = newPosition;
			}

			public HeaderPosition OldPosition { get; }
			public HeaderPosition NewPosition { get; }
		}
	}
}
