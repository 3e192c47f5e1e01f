/*
 * Names the kinds of data a whole table may hold; Regular is 0 and the default, Promotion is 14.
 */
namespace ObmeDor.Ssas.Tabular.DomainModels {
    public enum TableDataCategory {
        Regular,
        Time,
        Geography,
        Organization,
        BillOfMaterials,
        Accounts,
        Customers,
        Products,
        Scenario,
        Quantitative,
        Utility,
        Currency,
        Rates,
        Channel,
        Promotion
    }
}
