// Part of the backend stand-in (see Program.cs): the SQLite database, values passed as parameters.
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace OralServer
{
    public class Db
    {
        private readonly SQLiteConnection connection;

        public Db(string file)
        {
            connection = new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = file }.ToString());
            connection.Open();
        }

        public DataTable Query(string sql, params object[] args)
        {
            using (SQLiteCommand command = Command(sql, args))
            using (SQLiteDataReader reader = command.ExecuteReader())
            {
                DataTable table = new DataTable();
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    table.Columns.Add(reader.GetName(i), typeof(object));
                }
                while (reader.Read())
                {
                    object[] values = new object[reader.FieldCount];
                    reader.GetValues(values);
                    table.Rows.Add(values);
                }
                return table;
            }
        }

        public int Exec(string sql, params object[] args)
        {
            using (SQLiteCommand command = Command(sql, args))
            {
                return command.ExecuteNonQuery();
            }
        }

        public object Scalar(string sql, params object[] args)
        {
            using (SQLiteCommand command = Command(sql, args))
            {
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Inserts a row and answers its rowid.
        /// </summary>
        public long Insert(string table, IDictionary<string, object> values)
        {
            Exec("insert into " + table + " (" + string.Join(", ", values.Keys) + ") values ("
                + string.Join(", ", values.Keys.Select(k => "?")) + ")", values.Values.ToArray());
            return connection.LastInsertRowId;
        }

        /// <summary>
        /// Sets the given columns on the rows matching where (its ? take args).
        /// </summary>
        public int Update(string table, IDictionary<string, object> values, string where, params object[] args)
        {
            if (values.Count == 0)
            {
                return (int)(long)Scalar("select count(*) from " + table + " where " + where, args);
            }
            return Exec("update " + table + " set " + string.Join(", ", values.Keys.Select(k => k + " = ?")) + " where " + where,
                values.Values.Concat(args).ToArray());
        }

        private SQLiteCommand Command(string sql, object[] args)
        {
            SQLiteCommand command = new SQLiteCommand(sql, connection);
            foreach (object arg in args)
            {
                command.Parameters.Add(new SQLiteParameter { Value = arg });
            }
            return command;
        }
    }
}
