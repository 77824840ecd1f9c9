using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZalreLix.Classes;
using ZalreLix.DataModel;

namespace ZalreLix.Tests
{
    /// <summary>
    /// Against the SQL Server and Kerberos stand-ins, and the VNC viewer's stand-in on PATH, with
    /// the default VNCLocation.
    /// </summary>
    public class SqlTests
    {
        private static readonly string ViewerLog = Environment.GetEnvironmentVariable("VNCVIEWER_LOG");

        private static DataManager Client
        {
            get
            {
                ServerSettings server = UI.StandIns();
                return new DataManager(server.SQLServerName, server.SQLDatabaseName);
            }
        }

        /// <summary>
        /// Every statement gets all three parameters, whether it uses them or not, so one helper
        /// serves both the RegisterHost call and the backdating UPDATE.
        /// </summary>
        private static void Execute(string sql, string username, string machineID, int age = 0)
        {
            using (SqlConnection conn = Client.CreateConnection())
            using (SqlCommand command = conn.CreateCommand())
            {
                conn.Open();
                command.CommandText = sql;
                command.Parameters.AddWithValue("@Username", username);
                command.Parameters.AddWithValue("@MachineID", machineID);
                command.Parameters.AddWithValue("@Age", age);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Main with a colleague registered on dpatel-pc and selected by a right-click after a
        /// left click on another row; the viewer's log is empty.
        /// </summary>
        private static Main OpenWithColleagueSelected()
        {
            // Deleting the log first means its later appearance signals a new viewer run.
            File.Delete(ViewerLog);
            Execute("EXEC RegisterHost @Username, @MachineID", "dpatel", "dpatel-pc");
            Main main = UI.OpenMain();
            // After a left click on jsmith, the right click on dpatel must leave only dpatel
            // selected, as the connect test asserts.
            Click(main, MouseButtons.Left, "jsmith");
            Click(main, MouseButtons.Right, "dpatel");
            return main;
        }

        private static void Click(Main main, MouseButtons button, string username)
        {
            ListBox list = UI.Get<ListBox>(main, "lstBook");
            // The row index comes from the list's DataSource, and the click lands one pixel inside
            // the row's top-left corner.
            Rectangle row = list.GetItemRectangle(UI.Listed(main).FindIndex(e => e.Username == username));
            // The protected mouse handlers are called by reflection, down then up, without real
            // input.
            foreach (string handler in new[] { "OnMouseDown", "OnMouseUp" })
            {
                MethodInfo method = typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic);
                method.Invoke(list, new object[] { new MouseEventArgs(button, 1, row.X + 1, row.Y + 1, 0) });
            }
        }

        private static string[] Selected(Main main)
        {
            return UI.Get<ListBox>(main, "lstBook").SelectedItems.Cast<PhonebookEntry>().Select(e => e.Username).ToArray();
        }

        private static string[] Viewed()
        {
            // The wait gives a started viewer time to write, so an empty or unchanged log means no
            // run rather than a slow one.
            Thread.Sleep(500);
            return File.Exists(ViewerLog) ? File.ReadAllLines(ViewerLog) : new string[0];
        }

        [Fact]
        public void MainRegistersThisComputerAndOnlyCurrentHostsAreFound()
        {
            DataManager client = Client;
            using (Main main = UI.OpenMain())
            {
                string host = null;
                // Registration finishes after Main is shown, so the lookup is polled. It must
                // return this machine's DNS name.
                UI.Pump(() => (host = client.GetIPAddressForUsername(Environment.UserName)) != null);
                Assert.Equal(Dns.GetHostName(), host);
            }
            Assert.Null(client.GetIPAddressForUsername("nobody"));

            Execute("EXEC RegisterHost @Username, @MachineID", "jsmith", "jsmith-pc");
            Assert.Equal("jsmith-pc", client.GetIPAddressForUsername("jsmith"));
            // Moves DateCreated back by IP_TIMEOUT plus one minute, so the row is past the cutoff
            // and the lookup returns null.
            Execute("UPDATE Hosts SET DateCreated = DATEADD(minute, -@Age, GETDATE()) WHERE MachineID = @MachineID", "jsmith", "jsmith-pc", DataManager.IP_TIMEOUT + 1);
            Assert.Null(client.GetIPAddressForUsername("jsmith"));
        }

        [Fact]
        public void ConnectRunsTheViewerOnTheColleaguesHost()
        {
            using (Main main = OpenWithColleagueSelected())
            {
                ContextMenuStrip menu = UI.Get<ContextMenuStrip>(main, "bookMenu");
                ToolStripMenuItem connect = UI.Get<ToolStripMenuItem>(main, "connectToolStripMenuItem");
                // Calling OnOpening directly makes the menu recompute connect's Enabled state, as
                // it would when opening.
                MethodInfo opening = typeof(ToolStripDropDown).GetMethod("OnOpening", BindingFlags.Instance | BindingFlags.NonPublic);
                Func<bool> enabled = delegate
                {
                    opening.Invoke(menu, new object[] { new CancelEventArgs() });
                    return connect.Enabled;
                };

                Assert.Equal(new[] { "dpatel" }, Selected(main));
                Assert.True(enabled());
                Assert.Empty(UI.Modal(() => connect.PerformClick()));
                UI.Pump(() => File.Exists(ViewerLog));
                Assert.Equal(new[] { "dpatel-pc" }, Viewed());

                Click(main, MouseButtons.Right, "cwilliams");
                // cwilliams has no registered host, so a message box appears and the viewer is not
                // started again.
                Assert.Equal(new[] { "Could not determine address of remote computer." }, UI.Modal(() => connect.PerformClick()));
                Assert.Equal(new[] { "dpatel-pc" }, Viewed());

                // Turning SQL off disables connect. Selecting two rows disables it as well.
                UI.StandIns().UseSQL = false;
                Assert.False(enabled());
                UI.StandIns().UseSQL = true;
                UI.Get<ListBox>(main, "lstBook").SetSelected(0, true);
                Click(main, MouseButtons.Right, "cwilliams");
                Assert.Equal(new[] { UI.Listed(main)[0].Username, "cwilliams" }, Selected(main));
                Assert.False(enabled());
            }
        }

        [Fact]
        public void DoubleClickConnectsOnlyWhenSetTo()
        {
            using (Main main = OpenWithColleagueSelected())
            {
                MethodInfo doubleClick = typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic);
                // Raises the list's DoubleClick with no mouse input. Under the starting setting
                // this neither shows a box nor starts the viewer.
                System.Action doubleClickRow = () => doubleClick.Invoke(UI.Get<ListBox>(main, "lstBook"), new object[] { EventArgs.Empty });

                Assert.Empty(UI.Modal(doubleClickRow));
                Assert.Empty(Viewed());

                Properties.Settings.Default.DoubleClick = DataModel.Action.Connect;
                Assert.Empty(UI.Modal(doubleClickRow));
                UI.Pump(() => File.Exists(ViewerLog));
                Assert.Equal(new[] { "dpatel-pc" }, Viewed());
                // Sets the shared setting back to SendEmail so later tests do not connect on
                // double-click.
                Properties.Settings.Default.DoubleClick = DataModel.Action.SendEmail;
            }
        }
    }
}
