/*
 * Maps the licence's permitted solution keys onto a fixed table of four auto-deployable solutions,
 * and answers whether a given key belongs to that table. The table is static, so every instance
 * shares it, and the class is registered as a single instance. LicensedSolutions reads the licence
 * on each call, so its result follows the licence as it stands at that moment.
 * ShouldEnableAllUserAccessOnRoles gives the same answer as IsAutoDeployableSolution.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Licensing.LicenseProvider;
using Microsoft.OData.Edm;
using Pelvazo.Collections;

namespace ObmeDor.UI.Controllers.SolutionUpgrade;

[SingleInstance(As = [typeof(IAutoDeployableSolutionProvider)])]
public class AutoDeployableSolutionProvider : IAutoDeployableSolutionProvider
{
    class SolutionInfoCollection : KeyedCollection<string, SolutionInfo>
    {
        protected override string GetKeyForItem(SolutionInfo item)
        {
            return item.SolutionKey;
        }
    }
    
    /// <summary>
    /// Entries are keyed by SolutionKey; KeyedCollection throws on a duplicate key when an entry is
    /// added, so a repeated key fails during type initialisation.
    /// </summary>
    private static readonly SolutionInfoCollection AutoDeployedSolutions = new()
    {
        new ("Pelvazo Technology Pty Ltd.sage_valriria", "Access ValriRia"),
        new ("Pelvazo Technology Pty Ltd.SageAccountantSolution", "Sage Accountant Solution"),
        new ("Pelvazo Technology Pty Ltd.AccountantSolutionV3", "Access Accountant Solution"),
        new ("Pelvazo Technology Pty Ltd.AccessTax", "Access Tax"),
    };
    private readonly ILicenseStore                _licenseStore;

    public AutoDeployableSolutionProvider(ILicenseStore licenseStore)
    {
        _licenseStore = licenseStore;
    }

    public IEnumerable<SolutionInfo> LicensedSolutions()
    {
        // Each permitted key yields at most one entry, and keys missing from the table yield
        // nothing. For example, a licence permitting "AccessTax" and an unknown key returns only
        // the Access Tax entry.
        return _licenseStore.GetLicense().PermittedSolutions
                            .SelectMany(s => AutoDeployedSolutions.Get(s).Maybe());
    }

    public bool IsAutoDeployableSolution(string solutionKey)
    {
        // The null check comes first because KeyedCollection.Contains throws on a null key.
        return solutionKey != null && AutoDeployedSolutions.Contains(solutionKey);
    }

    public bool ShouldEnableAllUserAccessOnRoles(string solutionKey)
    {
        return IsAutoDeployableSolution(solutionKey);
    }
}
