using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Licensing;
using Xunit;
using ZalreLix.Classes;
using ZalreLix.DataModel;

namespace ZalreLix.Tests
{
    /// <summary>
    /// Drives the program's windows the way a user would: shows them, pumps their messages and
    /// answers the modal dialogs they open.
    /// </summary>
    static class UI
    {
        public const string NoDirectory = "LDAP://localhost:1/dc=none";

        public static T Get<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return (T)f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        /// <summary>
        /// Pumps at least once, so the quit that Application.Exit posts is taken before another
        /// test's modal loop would end on it.
        /// </summary>
        public static void Pump(Func<bool> until, int seconds = 30)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            do
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            while (!until() && DateTime.Now < end);
            Assert.True(until(), "timed out");
        }

        /// <summary>
        /// Runs trigger; each modal window it opens goes to answer (a message box is closed, its
        /// text recorded). Returns the texts of the message boxes.
        /// </summary>
        public static List<string> Modal(System.Action trigger, Func<Form, bool> answer = null)
        {
            List<string> boxes = new List<string>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (f.GetType().Name == "MessageBoxForm" && f.Visible)
                    {
                        boxes.Add(Get<string>(f, "msgbox_text"));
                        f.Close();
                    }
                    else if (answer != null && f.Visible && answer(f))
                    {
                        answer = null;
                    }
                }
            };
            timer.Start();
            try { trigger(); }
            finally { timer.Dispose(); }
            return boxes;
        }

        /// <summary>
        /// The live settings as the example ServerSettings.xml of the stand-ins sets them.
        /// </summary>
        public static ServerSettings StandIns()
        {
            ServerSettings live = Program.Settings.ServerSettings.Settings;
            live.Update(new SettingsManager<ServerSettings>(Environment.GetEnvironmentVariable("ZALRELIX_SERVER_SETTINGS")).Settings);
            Program.Settings.PhonebookEntryMappingSettings.Settings.Update(new PhonebookEntryMapping());
            Directory.CreateDirectory(DataManager.APPDATA_DIRECTORY);
            return live;
        }

        /// <summary>
        /// Shows Main behind a licence for calTotal entries and waits for its load; message boxes
        /// shown during the load land in boxes.
        /// </summary>
        public static Main OpenMain(out List<string> boxes, int calTotal = 100)
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Program.License = new CALLicense { CALTotal = calTotal };
            Main main = new Main();
            boxes = Modal(delegate
            {
                main.Show();
                Pump(() => !Get<TextBox>(main, "txtSearch").ReadOnly);
            });
            return main;
        }

        public static Main OpenMain(int calTotal = 100)
        {
            List<string> boxes;
            return OpenMain(out boxes, calTotal);
        }

        public static string Status(Main main)
        {
            return Get<ToolStripStatusLabel>(main, "toolStripStatusLabelStatus").Text;
        }

        public static string Count(Main main)
        {
            return Get<ToolStripStatusLabel>(main, "toolStripStatusLabelCount").Text;
        }

        public static List<PhonebookEntry> Listed(Main main)
        {
            return (List<PhonebookEntry>)Get<ListBox>(main, "lstBook").DataSource;
        }
    }
}
