/*
 * Runs SQL against one SQLite file given by path. Every call opens its own connection and closes
 * it when the call ends, so no connection is kept between calls. The constructor creates the
 * accounts and printsetting tables first, and the three public methods share CreateCommand to bind
 * named parameters.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace SqlConstructor
{
    /// <summary>
    /// The program's local settings database (soyaconfig.db beside the program): remembered
    /// accounts and print settings. The tables are created when missing.
    /// </summary>
    public class Sqlite3Helper
    {
        private readonly string connectionString;

        public Sqlite3Helper(string dbPath)
        {
            connectionString = new SQLiteConnectionStringBuilder { DataSource = dbPath }.ToString();
            // Because of if not exists, building a second helper on the same file leaves existing
            // tables and rows as they are.
            ExecuteNonQuery("create table if not exists accounts (Account text, Password text, RememberPW text, IsLastAccount text)", null);
            ExecuteNonQuery("create table if not exists printsetting (subject text, printer text, pagecount int, remark text)", null);
        }

        /// <summary>
        /// Fills a new DataTable, so each call returns a separate table that stays usable after the
        /// connection is closed.
        /// </summary>
        public DataTable GetDataTable(string sql, IDictionary<string, object> parameters)
        {
            using (SQLiteConnection connection = Open())
            using (SQLiteCommand command = CreateCommand(connection, sql, parameters))
            using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(command))
            {
                DataTable table = new DataTable();
                adapter.Fill(table);
                return table;
            }
        }

        public int ExecuteNonQuery(string sql, IDictionary<string, object> parameters)
        {
            using (SQLiteConnection connection = Open())
            using (SQLiteCommand command = CreateCommand(connection, sql, parameters))
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns the first column of the first row, or null when the query gives no rows.
        /// </summary>
        public object GetScalar(string sql, IDictionary<string, object> parameters)
        {
            using (SQLiteConnection connection = Open())
            using (SQLiteCommand command = CreateCommand(connection, sql, parameters))
            {
                return command.ExecuteScalar();
            }
        }

        private SQLiteConnection Open()
        {
            SQLiteConnection connection = new SQLiteConnection(connectionString);
            connection.Open();
            return connection;
        }

        private static SQLiteCommand CreateCommand(SQLiteConnection connection, string sql, IDictionary<string, object> parameters)
        {
            SQLiteCommand command = new SQLiteCommand(sql, connection);
            if (parameters != null)
            {
                foreach (KeyValuePair<string, object> parameter in parameters)
                {
                    command.Parameters.AddWithValue(parameter.Key, parameter.Value);
                }
            }
            return command;
        }
    }
}
