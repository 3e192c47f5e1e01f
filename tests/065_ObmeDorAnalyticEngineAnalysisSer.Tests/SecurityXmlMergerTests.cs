/*
 * Merges the security parts of an existing Analysis Services database into a freshly generated
 * one. Roles carrying the Modeller.IsCreatedByModeller annotation are taken from the new database.
 * Of the existing roles, the test expects only Admins to survive. Permissions at database and
 * dimension level are kept only where their RoleID names a surviving role.
 */
using System.Linq;
using System.Xml.Linq;
using ObmeDor.AnalyticEngine.AnalysisServices.Merging;
using Xunit;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Tests
{
    public class SecurityXmlMergerTests
    {
        /// <summary>
        /// The annotation is added only when byModeller is true. Passing null as content makes
        /// XElement skip it, so plain roles carry just an ID.
        /// </summary>
        private static XElement Role(string id, bool byModeller = false) =>
            new XElement("Role", new XElement("ID", id),
                byModeller ? new XElement("Annotations", new XElement("Annotation",
                    new XElement("Name", "Modeller.IsCreatedByModeller"), new XElement("Value", "true"))) : null);

        /// <summary>
        /// The permission ID joins the element name and the role ID, for example
        /// "DatabasePermissionAdmins", so every ID in the fixture is distinct.
        /// </summary>
        private static XElement Permission(string name, string roleId) =>
            new XElement(name, new XElement("ID", name + roleId), new XElement("RoleID", roleId));

        [Fact]
        public void Republishing_keeps_server_made_roles_and_their_permissions_only()
        {
            var newDb = new XElement("Database",
                new XElement("DataSources", new XElement("DataSource", new XElement("ID", "Warehouse"))),
                new XElement("Roles", Role("Model", byModeller: true)),
                new XElement("Dimensions", new XElement("Dimension", new XElement("ID", "Customer"))));
            var existingDb = new XElement("Database",
                new XElement("DataSources", new XElement("DataSource", new XElement("ID", "Warehouse"))),
                new XElement("Roles", Role("Admins"), Role("PELVAZO Users"), Role("Old", byModeller: true)),
                new XElement("DatabasePermissions", Permission("DatabasePermission", "Admins"), Permission("DatabasePermission", "Old")),
                new XElement("Dimensions", new XElement("Dimension", new XElement("ID", "Customer"),
                    new XElement("DimensionPermissions", Permission("DimensionPermission", "Admins"), Permission("DimensionPermission", "PELVAZO Users")))));

            var merged = new SecurityXmlMerger().Merge(newDb, existingDb);

            // The new database's role comes first, then the kept existing role. The annotated
            // existing role Old and the other existing role are both gone.
            Assert.Equal(new[] { "Model", "Admins" }, merged.Element("Roles").Elements("Role").Select(r => r.Element("ID").Value));
            Assert.Equal(new[] { "Admins" }, merged.Element("DatabasePermissions").Elements().Select(p => p.Element("RoleID").Value));
            Assert.Equal(new[] { "Admins" }, merged.Element("Dimensions").Element("Dimension").Element("DimensionPermissions")
                .Elements().Select(p => p.Element("RoleID").Value));
            // The merged result carries DatabasePermissions while the input element still has
            // none, so the merge does not write them into newDb itself.
            Assert.Null(newDb.Element("DatabasePermissions"));
        }
    }
}
