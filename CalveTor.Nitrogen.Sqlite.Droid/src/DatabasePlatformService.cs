using System;
using System.IO;
using CalveTor.Nitrogen.Sqlite.Common;
using SQLite;
using CalveTor.Nitrogen.Sqlite.Droid;

namespace CalveTor.Nitrogen.Sqlite.Droid

{
    /// <summary>
    /// Android implementation of the database platform service.
    /// </summary>
    public class DatabasePlatformService : IDatabasePlatformService
    {
        /// <summary>
        /// Returns a new instance of an SQLiteConnection connected to the specified fileName's persistence location.
        /// </summary>
        /// <returns>The connection.</returns>
        /// <param name="fileName">File name.</param>
		public SQLiteConnection GetConnection(string fileName)
		{
			// Any failure, including Batteries.Init or a bad path, is caught and turns into a null
			// return, so callers must check for null rather than expect an exception.
			try
			{
				System.Console.WriteLine("Getting SQLiteConnection in DatabasePlatformService for file '" + fileName + "'...");
				// SpecialFolder.Personal is the app's own files folder on Android.
				string path = Path.Combine(System.Environment.GetFolderPath (System.Environment.SpecialFolder.Personal), fileName);
				// Must run before the first SQLiteConnection is created, because it registers the
				// native SQLite provider that the connection relies on.
				SQLitePCL.Batteries.Init();
				var db = new SQLiteConnection(new SQLiteConnectionString(path, true, null));
				System.Console.WriteLine("Opened SQLite DB: " + path + ". Connection Path is: " + db.DatabasePath);
				return db;
			}
			catch (Exception ex)
			{
				System.Console.WriteLine("Error while creating SQLiteConnection: " + ex.Message + "\n\nStack trace: " + ex.StackTrace);
				return null;
			}
		}

        /// <summary>
        /// Constructor.
        /// </summary>
		public DatabasePlatformService()
		{
		}
    }
}
