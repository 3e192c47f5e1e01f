/*
 * Successful options result. The constructor calls ToList, so a lazy sequence is enumerated only
 * once and the options are fixed at construction.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.DataSource
{
	[UsedInTypeScript]
	public class DynamicOptionsSuccessResultViewModel : IDynamicOptionsResultViewModel
	{
		public DynamicOptionsSuccessResultViewModel(IEnumerable<LabeledOptionViewModel> options)
		{
			Options = options.ToList();
		}

		public DynamicOptionsResultType Result => DynamicOptionsResultType.Successful;
		public IReadOnlyList<LabeledOptionViewModel> Options { get; }
	}
}
