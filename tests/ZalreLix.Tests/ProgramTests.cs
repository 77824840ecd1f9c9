/*
 * Checks four behaviours: a settings reload that keeps the same object, the email guard, a start
 * without a valid licence, and the Options dialog in Main. Each test writes its files into its own
 * temporary folder. Windows are driven through UI.Modal, which answers dialogs and records message
 * box texts, and UI.Pump, which processes messages until a condition holds. Program.Settings and
 * Properties.Settings.Default are static and shared between tests, so each test first sets the
 * paths and live values it relies on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Licensing;
using Licensing.Services;
using Xunit;
using ZalreLix.Classes;
using ZalreLix.DataModel;

namespace ZalreLix.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Each call makes a new folder with a GUID in its name, so tests never see each other's
        /// files.
        /// </summary>
        private static string TempFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), "zalrelix-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        [Fact]
        public void ReloadKeepsNullsAndRaisesOnlyForChangedValues()
        {
            string file = Path.Combine(TempFolder(), "ServerSettings.xml");
            SettingsManager<ServerSettings> saved = new SettingsManager<ServerSettings> { Path = file };
            saved.Settings.SQLServerName = "sql1";
            saved.Save();

            // This second manager reads the file the first one wrote, which holds only
            // SQLServerName.
            SettingsManager<ServerSettings> live = new SettingsManager<ServerSettings> { Path = file };
            ServerSettings settings = live.Settings;
            settings.SQLServerName = "sql1";
            settings.PhotoPath = "photos";
            List<string> changed = new List<string>();
            // The handler is attached after the local edits, so only changes made by Reload are
            // recorded.
            settings.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // The file has no PhotoPath, so Reload sets it back to null and raises PropertyChanged
            // for it. SQLServerName already equals "sql1", so no event is raised for it.
            live.Reload();

            Assert.Same(settings, live.Settings);
            Assert.Null(settings.PhotoPath);
            Assert.Equal("sql1", settings.SQLServerName);
            Assert.Equal(new[] { "PhotoPath" }, changed);
        }

        [Fact]
        public void OpenEmailRefusesAnEmptyAddress()
        {
            Assert.False(Functions.OpenEmail(""));
        }

        [Fact]
        public void WithoutAValidLicenceTheStartEndsAtTheSplashAndMainNeverShows()
        {
            // Async continuations are posted to this thread, where Pump and Modal process them.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            string folder = TempFolder();
            string license = Path.Combine(folder, "License.xml");
            Directory.CreateDirectory(DataManager.APPDATA_DIRECTORY);
            // The assertions after the loop check that the start loaded this AppData file and the
            // mapping file it points to.
            SettingsManager<ServerSettings> server = new SettingsManager<ServerSettings> { Path = DataManager.APPDATA_DIRECTORY + "ServerSettings.xml" };
            server.Settings.Update(new ServerSettings { ADQuery = "(sn=Smith)", LicensePath = license, MappingPath = Path.Combine(folder, "Shared.xml") });
            server.Save();
            SettingsManager<PhonebookEntryMapping> mapping = new SettingsManager<PhonebookEntryMapping> { Path = Path.Combine(folder, "Shared.xml") };
            mapping.Settings.Position = "department";
            mapping.Save();
            // Main is static and non-public, so it is found by reflection and invoked with no
            // arguments.
            MethodInfo start = typeof(Program).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            // Reset returns the user settings to their defaults. The later Reload reads back what
            // the start stored.
            Properties.Settings.Default.Reset();

            // The first pass has no licence file. The second writes one with a made-up serial.
            // Both passes must show exactly one box with the missing-licence text.
            foreach (bool withFile in new[] { false, true })
            {
                if (withFile) new CALLicense { Name = "Test Company", CALTotal = 50, Serial = Cryptography.GenerateSerial("made up", null) }.Serialize(license);
                bool mainShown = false;
                // The answer callback only flags whether Main ever became visible.
                List<string> boxes = UI.Modal(() => start.Invoke(null, null), f => mainShown |= f is Main);
                Assert.StartsWith("The Phonebook license is missing", boxes.Single());
                Assert.False(mainShown);
                // No form may stay open, so the splash must have closed itself.
                Assert.Empty(Application.OpenForms.Cast<Form>());
            }
            Assert.Equal("(sn=Smith)", Program.Settings.ServerSettings.Settings.ADQuery);
            Assert.Equal("department", Program.Settings.PhonebookEntryMappingSettings.Settings.Position);
            Properties.Settings.Default.Reload();
            Assert.False(Properties.Settings.Default.UpgradeRequired);
            Assert.Equal("vncviewer", Properties.Settings.Default.VNCLocation);
            File.Delete(server.Path);
        }

        [Fact]
        public void OptionsOkSavesAndReloadsMainWhileCancelSavesNothing()
        {
            UI.StandIns();
            string folder = TempFolder();
            string file = Path.Combine(folder, "ServerSettings.xml");
            // Saving goes to a fresh folder, so File.Exists shows whether anything was saved.
            Program.Settings.ServerSettings.Path = file;
            Program.Settings.PhonebookEntryMappingSettings.Path = Path.Combine(folder, "MappingSettings.xml");
            using (Main main = UI.OpenMain())
            {
                ToolStripMenuItem options = UI.Get<ToolStripMenuItem>(main, "optionsToolStripMenuItem");
                string directory = Program.Settings.ServerSettings.Settings.ADPath;
                // Builds a callback that acts only on the Options form. It edits the form's
                // _server copy, presses the named button and returns true, so Modal stops
                // answering.
                Func<string, string, Func<Form, bool>> answer = (button, adPath) => delegate (Form f)
                {
                    if (!(f is Options)) return false;
                    UI.Get<ServerSettings>(f, "_server").ADQuery = "(sn=Smith)";
                    UI.Get<ServerSettings>(f, "_server").ADPath = adPath;
                    UI.Get<Button>(f, button).PerformClick();
                    return true;
                };

                UI.Modal(() => options.PerformClick(), answer("btnCancel", directory));
                Assert.False(File.Exists(file));
                Assert.Equal("objectClass=user", Program.Settings.ServerSettings.Settings.ADQuery);
                Assert.Equal("Server", UI.Status(main));

                // A directory that never answers keeps the first load running while OK is pressed
                // again; the second load follows it.
                TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
                silent.Start();
                // Port 0 let the listener take a free port, and the LDAP URL points at that port.
                UI.Modal(() => options.PerformClick(), answer("btnOK", "LDAP://localhost:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/dc=zalrelix,dc=test"));
                UI.Modal(() => options.PerformClick(), answer("btnOK", directory));
                // The first load is still waiting, so the status stays at connecting. Even so, the
                // second OK has already saved the new query, as a fresh manager reading the file
                // shows.
                Assert.Equal("Connecting...", UI.Status(main));
                Assert.Equal("(sn=Smith)", new SettingsManager<ServerSettings>(file).Settings.ADQuery);
                silent.Stop();
                UI.Pump(() => UI.Status(main) == "Server");
                Assert.Equal("2 Employees Found", UI.Count(main));
            }
        }
    }
}
