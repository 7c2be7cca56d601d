// Part of the backend stand-in (see Program.cs): patient images (avatars and others). Upload.aspx
// takes the file that ScreenageHelper posts with WebClient.UploadFileAsync; the stored file is served
// back by GET at the relative path the row records (图片路径), as BitmapImage reads it.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace OralServer
{
    public static class Screenage
    {
        public const string Schema = @"
create table if not exists Screenage (患者影像ID integer primary key autoincrement, 隶属诊所 integer, 患者ID text, 医师ID text,
  图片名称 text, 图片用途 text, 备注 text, 图片路径 text, 内容 blob);";

        /// <summary>
        /// The images of one patient of the clinic, oldest first; 图片用途 narrows them when given.
        /// </summary>
        [Action("Screenage/GetInfosDT")]
        public static object GetInfos(Req r)
        {
            return Reply.Table(r.Db.Query("select 患者影像ID, 隶属诊所, 患者ID, 医师ID, 图片名称, 图片用途, 备注, 图片路径 from Screenage"
                + " where 隶属诊所 = ? and 患者ID = ? and (? is null or 图片用途 = ?) order by 患者影像ID",
                r.Clinic, r["患者ID"], r.Has("图片用途") ? r["图片用途"] : null, r["图片用途"]));
        }

        /// <summary>
        /// Deletes the image at 图片路径 (as stored, or the full address the client reads).
        /// </summary>
        [Action("Screenage/Delete")]
        public static object Delete(Req r)
        {
            int rows = r.Db.Exec("delete from Screenage where 隶属诊所 = ? and (图片路径 = ? or ? like '%/' || 图片路径)",
                r.Clinic, r["图片路径"], r["图片路径"]);
            return rows > 0 ? Reply.Ok() : Reply.Fail("图片不存在");
        }

        /// <summary>
        /// Requests that are no form post: the upload (Upload.aspx?n=..&amp;&amp;token= ..&amp;&amp;p=..&amp;&amp;imagname=..
        /// &amp;&amp;imageUse=.., multipart body) and GET of a stored file.
        /// </summary>
        public static bool Raw(Server server, HttpListenerContext context, string path)
        {
            if (path == "Upload.aspx")
            {
                context.Response.StatusCode = Upload(server.Db, context.Request) ? 200 : 400;
                return true;
            }
            if (context.Request.HttpMethod != "GET")
            {
                return false;
            }
            object content = server.Db.Scalar("select 内容 from Screenage where 图片路径 = ?", path);
            byte[] bytes = content as byte[];
            if (bytes == null)
            {
                context.Response.StatusCode = 404;
                return true;
            }
            context.Response.ContentType = "image/" + Path.GetExtension(path).TrimStart('.').ToLowerInvariant();
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            return true;
        }

        private static bool Upload(Db db, HttpListenerRequest request)
        {
            Dictionary<string, string> query = new Dictionary<string, string>();
            foreach (string pair in request.Url.Query.TrimStart('?').Split('&').Where(p => p.Contains('=')))
            {
                int eq = pair.IndexOf('=');
                query[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1)).Trim();
            }
            DataTable token = db.Query("select 诊所, 员工ID from 登录令牌 where Token = ?", Value(query, "token"));
            byte[] file = FilePart(request);
            if (token.Rows.Count == 0 || file == null || (long)db.Scalar("select count(*) from 患者 where 患者编号 = ? and 隶属诊所 = ?",
                Value(query, "p"), token.Rows[0][0]) == 0)
            {
                return false;
            }
            long id = db.Insert("Screenage", new Dictionary<string, object>
            {
                { "隶属诊所", token.Rows[0][0] }, { "患者ID", Value(query, "p") }, { "医师ID", token.Rows[0][1].ToString() },
                { "图片名称", Value(query, "imagname") }, { "图片用途", Value(query, "imageUse") }, { "内容", file }
            });
            string name = Value(query, "n") + "-" + id + Path.GetExtension(Value(query, "imagname") ?? string.Empty);
            db.Exec("update Screenage set 图片路径 = ? where 患者影像ID = ?", "Upload/" + name, id);
            return true;
        }

        private static string Value(Dictionary<string, string> query, string key)
        {
            string value;
            return query.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>
        /// The content of the first part of a multipart/form-data body.
        /// </summary>
        private static byte[] FilePart(HttpListenerRequest request)
        {
            string type = request.ContentType ?? string.Empty;
            int at = type.IndexOf("boundary=", StringComparison.Ordinal);
            if (at < 0)
            {
                return null;
            }
            byte[] body;
            using (MemoryStream memory = new MemoryStream())
            {
                request.InputStream.CopyTo(memory);
                body = memory.ToArray();
            }
            byte[] start = Encoding.ASCII.GetBytes("\r\n\r\n");
            byte[] end = Encoding.ASCII.GetBytes("\r\n--" + type.Substring(at + 9).Trim('"'));
            int from = Find(body, start, 0);
            int to = from < 0 ? -1 : Find(body, end, from);
            return to < 0 ? null : body.Skip(from + start.Length).Take(to - from - start.Length).ToArray();
        }

        private static int Find(byte[] data, byte[] part, int from)
        {
            for (int i = from; i <= data.Length - part.Length; i++)
            {
                int j = 0;
                while (j < part.Length && data[i + j] == part[j])
                {
                    j++;
                }
                if (j == part.Length)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
