using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZalreLix.DataModel;

namespace ZalreLix.Tests
{
    /// <summary>
    /// Against the SQL Server and Kerberos stand-ins, and the VNC viewer's stand-in on PATH, with
    /// the default VNCLocation: under Mono a settings Save elsewhere may have blanked it.
    /// </summary>
    public class SqlTests
    {
        private static readonly string ViewerLog = Environment.GetEnvironmentVariable("VNCVIEWER_LOG");

        private static DataManager Client
        {
            get { return new DataManager(UI.Server.SQLServerName, UI.Server.SQLDatabaseName); }
        }

        private static string WaitForHost(DataManager client, string user)
        {
            string host = null;
            for (int i = 0; i < 100 && host == null; i++)
            {
                Application.DoEvents();
                host = client.GetIPAddressForUsername(user);
                Thread.Sleep(50);
            }
            return host;
        }

        [Fact]
        public void MainRegistersThisComputerAndOnlyCurrentHostsAreFound()
        {
            DataManager client = Client;
            using (Main main = UI.OpenMain())
            {
                Assert.Equal(Dns.GetHostName(), WaitForHost(client, Environment.UserName));
            }
            Assert.Null(client.GetIPAddressForUsername("nobody"));

            using (SqlConnection conn = client.CreateConnection())
            using (SqlCommand command = conn.CreateCommand())
            {
                conn.Open();
                command.CommandText = "EXEC RegisterHost @Username, @MachineID";
                command.Parameters.AddWithValue("@Username", "jsmith");
                command.Parameters.AddWithValue("@MachineID", "jsmith-pc");
                command.ExecuteNonQuery();
                Assert.Equal("jsmith-pc", client.GetIPAddressForUsername("jsmith"));

                command.CommandText = "UPDATE Hosts SET DateCreated = DATEADD(minute, -@Age, GETDATE()) WHERE MachineID = @MachineID";
                command.Parameters.AddWithValue("@Age", DataManager.IP_TIMEOUT + 1);
                command.ExecuteNonQuery();
                Assert.Null(client.GetIPAddressForUsername("jsmith"));
            }
        }

        [Fact]
        public void ConnectRunsTheViewerOnTheColleaguesHost()
        {
            File.Delete(ViewerLog);
            Properties.Settings.Default.Reset();
            DataManager client = Client;
            using (Main main = UI.OpenMain())
            {
                WaitForHost(client, Environment.UserName);
                ListBox list = UI.Get<ListBox>(main, "lstBook");
                ContextMenuStrip menu = UI.Get<ContextMenuStrip>(main, "bookMenu");
                ToolStripMenuItem connect = UI.Get<ToolStripMenuItem>(main, "connectToolStripMenuItem");
                MethodInfo opening = typeof(ToolStripDropDown).GetMethod("OnOpening", BindingFlags.Instance | BindingFlags.NonPublic);
                Func<bool> enabled = delegate
                {
                    opening.Invoke(menu, new object[] { new CancelEventArgs() });
                    return connect.Enabled;
                };

                list.SelectedIndices.Add(0);
                list.SelectedIndices.Add(1);
                Assert.False(enabled());
                list.SelectedIndices.Clear();
                list.SelectedIndex = UI.Listed(main).FindIndex(e => e.Username == Environment.UserName);
                UI.Server.UseSQL = false;
                Assert.False(enabled());
                UI.Server.UseSQL = true;
                Assert.True(enabled());

                Assert.Empty(UI.Modal(() => connect.PerformClick()));
                UI.Pump(() => File.Exists(ViewerLog));
                Assert.Equal(new[] { Dns.GetHostName() }, File.ReadAllLines(ViewerLog));

                list.SelectedIndices.Clear();
                list.SelectedIndex = UI.Listed(main).FindIndex(e => e.Username == "cwilliams");
                Assert.Equal(new[] { "Could not determine address of remote computer." }, UI.Modal(() => connect.PerformClick()));
                Thread.Sleep(500);
                Assert.Single(File.ReadAllLines(ViewerLog));
            }
        }

        [Fact]
        public void DoubleClickConnectsOnlyWhenSetTo()
        {
            File.Delete(ViewerLog);
            Properties.Settings.Default.Reset();
            DataManager client = Client;
            using (Main main = UI.OpenMain())
            {
                WaitForHost(client, Environment.UserName);
                ListBox list = UI.Get<ListBox>(main, "lstBook");
                MethodInfo doubleClick = typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic);
                list.SelectedIndex = UI.Listed(main).FindIndex(e => e.Username == Environment.UserName);

                Properties.Settings.Default.DoubleClick = DataModel.Action.SendEmail;
                Assert.Empty(UI.Modal(() => doubleClick.Invoke(list, new object[] { EventArgs.Empty })));
                Properties.Settings.Default.DoubleClick = DataModel.Action.Connect;
                Assert.Empty(UI.Modal(() => doubleClick.Invoke(list, new object[] { EventArgs.Empty })));
                Properties.Settings.Default.DoubleClick = DataModel.Action.SendEmail;

                UI.Pump(() => File.Exists(ViewerLog));
                Thread.Sleep(500);
                Assert.Equal(new[] { Dns.GetHostName() }, File.ReadAllLines(ViewerLog));
            }
        }
    }
}
