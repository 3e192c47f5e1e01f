using ObmeDor.FinancialDimensionsUI;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.Controllers
{
    /// <summary>
    /// The progress tree of an add-org-hierarchies run: the same steps as any add-dimensions run.
    /// </summary>
    public class AddOrgHierarchiesJobViewModelFactory : AddDimensionsJobViewModelFactory
    {
        public AddOrgHierarchiesJobViewModelFactory(ITimeFormatter timeFormatter) : base(timeFormatter)
        {
        }
    }
}
