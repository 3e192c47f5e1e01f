namespace ObmeDor.SqlGraph;

/// <summary>
/// Turns the statements that change warehouse data into SQL text.
/// </summary>
public interface IModifySqlGenerator
{
    string GenerateSql(QInsert sqlInsert);

    string GenerateSql(QInsertFromSelect sqlInsertFromSelect);

    string GenerateSql(QUpdate sqlUpdate);

    string GenerateSql(QDelete sqlDelete);

    string GenerateSql(QTruncate sqlTruncate);

    string GenerateSql(QModifyStatement sqlModifyStatement);
}
