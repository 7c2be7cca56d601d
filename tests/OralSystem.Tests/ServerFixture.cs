using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using OralSystem.Helpers;
using OralSystem.Models;
using Xunit;

namespace OralSystem.Tests
{
    /// <summary>
    /// Starts the backend stand-in in-process on a free port with a temporary database and points
    /// the so library at it. All tests share it and run one after another (the client keeps its
    /// session in static fields).
    /// </summary>
    public class ServerFixture : IDisposable
    {
        private readonly string dbFile = Path.Combine(Path.GetTempPath(), "oralserver-" + Guid.NewGuid().ToString("N") + ".db");

        public ServerFixture()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = new OralServer.Server(port, dbFile);
            Server.Start();
            so.ReqAndResHelper.Http = Server.Address;
        }

        public OralServer.Server Server { get; private set; }

        public void Dispose()
        {
            Server.Dispose();
        }
    }

    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }

    /// <summary>
    /// Signs in as LoginWindow does: register a clinic, log in, keep the token and the current user.
    /// </summary>
    public static class Clinic
    {
        private static int count;

        public static string NewAccount()
        {
            return "user" + Guid.NewGuid().ToString("N").Substring(0, 8) + count++;
        }

        /// <summary>
        /// Registers a new clinic (RegisterHelper, HospitalHelper, InitDataHelper) and answers its number.
        /// </summary>
        public static double Register(string account, string password)
        {
            double id = Convert.ToDouble(RegisterHelper.InsertAccount(account, password, "张医生"));
            Assert.True(HospitalHelper.Register(new HospitalModel { HospitalID = id, Name = "测试诊所", Address = "测试路1号", Linkman = "张医生" }));
            Assert.True(InitDataHelper.InitdataConfig_specific(id.ToString()));
            return id;
        }

        public static Hashtable LogIn(string account, string password)
        {
            Hashtable user = LoginHelper.Login(account, password);
            if (user != null && user.Count > 1)
            {
                RequestHelper.Token = user["Token"].ToString();
                RequestHelper.HospitalNum = user["隶属诊所"].ToString();
                EmployeeHelper.CreateCurrentUser(user);
            }
            return user;
        }

        /// <summary>
        /// The patient that selecting it in the patient lists makes current.
        /// </summary>
        public static void SelectPatient(double number, string name = null)
        {
            PatientHelper.CurrentPatient = new PatientModel { BaseInfo = new PatientBaseInfoModel { PatientNum = number, Name = name } };
        }

        /// <summary>
        /// A new clinic with its director signed in.
        /// </summary>
        public static string SignInNew()
        {
            string account = NewAccount();
            Register(account, "secret");
            Assert.NotNull(LogIn(account, "secret"));
            return account;
        }
    }
}
