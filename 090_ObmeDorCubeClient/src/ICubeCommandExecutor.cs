using System;

namespace ObmeDor.CubeClient
{
    /// <summary>
    /// Runs commands against a model's cube database on its cube server (multidimensional, tabular
    /// or none), with the members the cube executors implement and the modeller calls.
    /// </summary>
    public interface ICubeCommandExecutor : IDisposable
    {
        string RetrieveDiagnosticInformation();
        CubeStatus CheckCubeStatus();
        void TakeOwnershipOfCube();
        void CreateDatabase();
        void RenameDatabase(string newName);
        void DropDatabase();
        bool IsCreated();
        bool IsProcessed();
    }
}
