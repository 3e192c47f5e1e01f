/*
 * Checks that the module list for a solution deployment is filtered by licence. A provider mock
 * supplies three modules, and a licensing mock answers for one solution key. The licensed provider
 * combines them with the key from the resources, and the controller turns the result into view
 * models. The licence answer is swapped partway through, so both a named set and the all-modules
 * case are covered.
 */
using System.Linq;
using Moq;
using ObmeDor.UI.Controllers;
using ObmeDor.UI.Controllers.Helper.Solution;
using ObmeDor.UI.Controllers.SolutionUpgrade;
using ObmeDor.UI.Models;
using ObmeDor.UI.Solution;
using Xunit;

namespace ObmeDor.UI.Tests;

public class LicensedSolutionModulesTests
{
    // The solution deployment's module list (SolutionModulesController.Modules) shows only the modules the licence
    // names for the solution (ignoring case), and every module where the licence names none.
    [Fact]
    public void The_module_list_shows_the_modules_the_licence_permits_for_the_solution()
    {
        var modules = Mock.Of<ISolutionModuleProvider>(p => p.Modules == new[]
        {
            new SolutionModule("Sales", "Sales analysis", true),
            new SolutionModule("Inventory", "Stock levels", true),
            new SolutionModule("Hidden", "Not deployable", false)
        });
        // The licensing setups below only answer for this exact key, so the key must stay in step
        // with them.
        var resources = Mock.Of<ISolutionModelResources>(r => r.SolutionKey == "Erp.Solution");
        var licensing = new Mock<ISolutionModuleLicensing>();
        // The licensed names differ in case from the module names. Only Sales comes back: Hidden
        // is named in the licence but still dropped, and the only thing that sets it apart is its
        // false third argument.
        licensing.Setup(l => l.GetLicensedModules("Erp.Solution")).Returns(new SpecifiedModules(new[] { "sales", "hidden" }));
        var controller = new SolutionModulesController(new LicensedSolutionModuleProvider(modules, licensing.Object, resources),
                                                       new SolutionModuleViewModelFactory(Mock.Of<ISolutionModulePipelinesProvider>()));

        Assert.Equal(new[] { "Sales" }, controller.Modules().Data.Select(m => m.Name));

        // A new Setup on the same call replaces the earlier answer, so the second Modules() call
        // sees AllModules. Hidden is still left out, and the names come back as Inventory before
        // Sales, not in the order the provider lists them.
        licensing.Setup(l => l.GetLicensedModules("Erp.Solution")).Returns(new AllModules());
        Assert.Equal(new[] { "Inventory", "Sales" }, controller.Modules().Data.Select(m => m.Name));
    }
}
