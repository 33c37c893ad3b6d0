using SQLite;

namespace CalveTor.Nitrogen.Sqlite.Common
{
    /// <summary>
    /// Hands out the SQLite connection of a store file.
    /// </summary>
    public interface IDatabaseService
    {
        SQLiteConnection GetConnection(string fileName);
    }
}
