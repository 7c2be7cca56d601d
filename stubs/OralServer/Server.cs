// Part of the backend stand-in (see Program.cs): HTTP listener, form decoding, the {"a","b"}
// envelope and dispatch to the [Action] handlers of this assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace OralServer
{
    /// <summary>
    /// Marks a handler: static object Name(Req r), served at POST {Controller}/{Action}.
    /// Anonymous actions need no Token.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class ActionAttribute : Attribute
    {
        public ActionAttribute(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public bool Anonymous { get; set; }
    }

    public class Server : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, MethodInfo> actions = new Dictionary<string, MethodInfo>();
        private Thread thread;

        public Server(int port, string dbFile)
        {
            Address = "http://127.0.0.1:" + port + "/";
            Db = new Db(dbFile);
            listener.Prefixes.Add(Address);
            foreach (Type type in typeof(Server).Assembly.GetTypes())
            {
                FieldInfo schema = type.GetField("Schema", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                if (schema != null && schema.FieldType == typeof(string))
                {
                    Db.Exec((string)schema.GetValue(null));
                }
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    foreach (ActionAttribute action in method.GetCustomAttributes<ActionAttribute>())
                    {
                        actions.Add(action.Path, method);
                    }
                }
            }
            Account.SeedCatalogue(Db);
        }

        public string Address { get; private set; }

        public Db Db { get; private set; }

        public void Start()
        {
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Handle(context);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
                finally
                {
                    context.Response.Close();
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/');
            if (Screenage.Raw(this, context, path))
            {
                return;
            }
            string body;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.ASCII))
            {
                body = reader.ReadToEnd();
            }
            Req req = new Req(this, ParseForm(body), context.Request);
            object reply;
            MethodInfo method;
            if (!actions.TryGetValue(path, out method))
            {
                context.Response.StatusCode = 404;
                return;
            }
            ActionAttribute action = method.GetCustomAttributes<ActionAttribute>().First(a => a.Path == path);
            if (!action.Anonymous && req.Clinic == null)
            {
                reply = Reply.Fail("登录已失效，请重新登录");
            }
            else
            {
                try
                {
                    reply = method.Invoke(null, new object[] { req });
                }
                catch (TargetInvocationException ex)
                {
                    Console.Error.WriteLine(path + ": " + ex.InnerException);
                    reply = Reply.Fail(ex.InnerException.Message);
                }
            }
            byte[] bytes = reply as byte[];
            if (bytes == null)
            {
                Reply envelope = reply as Reply ?? Reply.Ok(reply);
                bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new Dictionary<string, object> { { "a", envelope.A }, { "b", envelope.B } }));
                context.Response.ContentType = "application/json; charset=utf-8";
            }
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// The client sends "&amp;k1=v1&amp;k2=v2" through UrlPathEncode: split on &amp; and the first =,
        /// percent-decode as UTF-8 and keep + as it is.
        /// </summary>
        public static Dictionary<string, string> ParseForm(string body)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in body.Split('&'))
            {
                if (pair.Length == 0)
                {
                    continue;
                }
                int eq = pair.IndexOf('=');
                string key = Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq));
                form[key] = eq < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(eq + 1));
            }
            return form;
        }
    }
}
