namespace Pelvazo.Web.Core.Controllers 
{
    /// <summary>
    /// The lock to take on a resource; None means no lock is taken.
    /// </summary>
    public enum LockType
    {
        None,
        Read,
        Write,

        // Other names the controllers of the portal, the modeller and the financial dimensions use
        // for the same three locks.
        Nothing = None,
        Off = None,
        ReadOnly = Read,
        ReadLock = Read,
        Shared = Read,
        AlwaysShared = Read,
        ReadIfViewState = Read,
        ReadWrite = Write,
        Exclusive = Write,
        Mutate = Write,
        MutateReadAccess = Write,
        State = Write,
        Model = Write,
        ModelUpdating = Write,
        PipelineUpdate = Write,
        EntireResource = Write,
        EntireOrganization = Write,
        Organization = Write,
        ResourceEdit = Write,
        ResourceSecurity = Write,
        // The ERP connectors' controllers (connection details, virtual companies, org hierarchies and
        // their refresh) all change the data source or the model.
        Table = Write,
        Properties = Write,
        View = Write,
        Action = Write
    }
}
