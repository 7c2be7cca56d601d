// Part of the backend stand-in (see Program.cs): one request's form, its clinic and the reply.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Net;
using Newtonsoft.Json;

namespace OralServer
{
    public class Req
    {
        private readonly Dictionary<string, string> form;
        private bool tokenRead;
        private string clinic;
        private string employeeId;

        public Req(Server server, Dictionary<string, string> form, HttpListenerRequest http)
        {
            Server = server;
            this.form = form;
            Http = http;
        }

        public Server Server { get; private set; }

        public HttpListenerRequest Http { get; private set; }

        public Db Db
        {
            get { return Server.Db; }
        }

        /// <summary>
        /// The posted value, or null when the key was not posted.
        /// </summary>
        public string this[string key]
        {
            get
            {
                string value;
                return form.TryGetValue(key, out value) ? value : null;
            }
        }

        /// <summary>
        /// True when the key was posted with a value (empty means "not given").
        /// </summary>
        public bool Has(string key)
        {
            return !string.IsNullOrEmpty(this[key]);
        }

        /// <summary>
        /// The posted values among the given keys, an empty one as null: the columns of an update
        /// (a key not posted stays as it is, an empty one clears its column).
        /// </summary>
        public Dictionary<string, object> Fields(params string[] keys)
        {
            return keys.Where(k => this[k] != null).ToDictionary(k => k, k => Has(k) ? (object)this[k] : null);
        }

        /// <summary>
        /// The clinic of the request's Token, or null when the Token is unknown.
        /// </summary>
        public string Clinic
        {
            get
            {
                ReadToken();
                return clinic;
            }
        }

        public string EmployeeId
        {
            get
            {
                ReadToken();
                return employeeId;
            }
        }

        /// <summary>
        /// A posted date as yyyy-MM-dd HH:mm:ss (or null when not given or not a date).
        /// </summary>
        public string Date(string key)
        {
            DateTime value;
            return Has(key) && DateTime.TryParse(this[key], out value) ? Text(value) : null;
        }

        /// <summary>
        /// A posted date as yyyy-MM-dd (the day only).
        /// </summary>
        public string Day(string key)
        {
            string date = Date(key);
            return date == null ? null : date.Substring(0, 10);
        }

        public static string Text(DateTime value)
        {
            return value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        private void ReadToken()
        {
            if (tokenRead)
            {
                return;
            }
            tokenRead = true;
            if (Has("Token"))
            {
                DataTable rows = Db.Query("select 诊所, 员工ID from 登录令牌 where Token = ?", this["Token"]);
                if (rows.Rows.Count > 0)
                {
                    clinic = rows.Rows[0][0].ToString();
                    employeeId = rows.Rows[0][1].ToString();
                }
            }
        }
    }

    /// <summary>
    /// The reply envelope: a is "1" on success, "0" on failure (b is the message).
    /// </summary>
    public class Reply
    {
        public string A { get; set; }

        public object B { get; set; }

        public static Reply Ok(object b = null)
        {
            return new Reply { A = "1", B = b ?? string.Empty };
        }

        public static Reply Fail(string message)
        {
            return new Reply { A = "0", B = message };
        }

        /// <summary>
        /// A table: a JSON string holding an array of row objects, every cell a string or null.
        /// </summary>
        public static Reply Table(DataTable table)
        {
            return Ok(Json(table));
        }

        public static string Json(DataTable table)
        {
            return JsonConvert.SerializeObject(table.Rows.Cast<DataRow>().Select(row => table.Columns.Cast<DataColumn>()
                .ToDictionary(c => c.ColumnName, c => Cell(row[c]))));
        }

        public static string Cell(object value)
        {
            if (value == null || value is DBNull)
            {
                return null;
            }
            if (value is double || value is decimal || value is float)
            {
                return Convert.ToDouble(value).ToString("0.##########", CultureInfo.InvariantCulture);
            }
            if (value is DateTime)
            {
                return Req.Text((DateTime)value);
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
