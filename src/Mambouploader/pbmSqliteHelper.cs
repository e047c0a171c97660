using System;
using System.Data;
using System.Data.SQLite;
using System.IO;

namespace SmugmugUploader
{
    /// <summary>
    /// pbmSqliteHelper runs the queries of the app against its local SQLite file
    /// </summary>
    public static class pbmSqliteHelper
    {
        #region Database file
        /// <summary>
        /// full path of the app's SQLite file, in the user's application data folder
        /// </summary>
        public static string DatabasePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Mambouploader", "Mambouploader.db");

        private static string createdDatabasePath = "";

        private const string createTablesQuery =
            "CREATE TABLE IF NOT EXISTS userInfo (id INTEGER PRIMARY KEY AUTOINCREMENT, mac_id VARCHAR, platform VARCHAR, loginEmail VARCHAR, password VARCHAR, autoUploadTime INTEGER DEFAULT 30);" +
            "CREATE TABLE IF NOT EXISTS folderAndAccountInfo (id INTEGER PRIMARY KEY AUTOINCREMENT, folderOrAccount VARCHAR, folderOrUserName VARCHAR, folderFullPath VARCHAR, userAccountId VARCHAR, token VARCHAR, token_secret VARCHAR, isPaused BOOLEAN DEFAULT 0, uploadSubFolder BOOLEAN DEFAULT 0, appUserEmail VARCHAR, DestinationToUpload VARCHAR);" +
            "CREATE TABLE IF NOT EXISTS subFolderPath (fullPathSubFolder VARCHAR, parentFolderAdded VARCHAR, appUserEmail VARCHAR);" +
            "CREATE TABLE IF NOT EXISTS uploadStatus (filePath VARCHAR, uploaded VARCHAR, photoOrVideo VARCHAR, photoId VARCHAR, photosetId VARCHAR, folderFullPath VARCHAR, appUserEmail VARCHAR, userId VARCHAR, DestinationToUpload VARCHAR);";

        /// <summary>
        /// opens the database file, creating the file and its tables on first use
        /// </summary>
        private static SQLiteConnection openConnection()
        {
            lock (typeof(pbmSqliteHelper))
            {
                string path = DatabasePath;
                SQLiteConnection connection = new SQLiteConnection("Data Source=" + path);
                if (createdDatabasePath != path)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    connection.Open();
                    using (SQLiteCommand command = new SQLiteCommand(createTablesQuery, connection))
                    {
                        command.ExecuteNonQuery();
                    }
                    createdDatabasePath = path;
                }
                else
                {
                    connection.Open();
                }
                return connection;
            }
        }
        #endregion

        #region Queries
        /// <summary>
        /// first column of the first row, or null when there is no row
        /// </summary>
        public static object scalarQuery(string query)
        {
            using (SQLiteConnection connection = openConnection())
            using (SQLiteCommand command = new SQLiteCommand(query, connection))
            {
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// all the rows of a query
        /// </summary>
        public static DataTable readerQuery(string query)
        {
            DataTable table = new DataTable();
            using (SQLiteConnection connection = openConnection())
            using (SQLiteCommand command = new SQLiteCommand(query, connection))
            using (SQLiteDataReader reader = command.ExecuteReader())
            {
                table.Load(reader);
            }
            return table;
        }

        /// <summary>
        /// runs an insert, delete or update and returns the rows affected
        /// </summary>
        public static int insertDeleteUpdateQuery(string query)
        {
            using (SQLiteConnection connection = openConnection())
            using (SQLiteCommand command = new SQLiteCommand(query, connection))
            {
                return command.ExecuteNonQuery();
            }
        }
        #endregion
    }
}
