/*
 * Starts the client by pointing both settings managers at files in the app data directory and
 * migrating user settings from an earlier version once. A named mutex lets only one process run
 * the Splash form. The static members hold state shared across the application.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Licensing;
using ZalreLix.Classes;
using ZalreLix.DataModel;
using ZalreLix.Forms;
using ZalreLix.Properties;

namespace ZalreLix
{
    static class Program
    {
        public static string AppID;
        public static CALLicense License = null;
        public static PhonebookEntry CurrentUser = null;

        public static class Settings
        {
            public static SettingsManager<ServerSettings> ServerSettings { get; private set; }
            public static SettingsManager<PhonebookEntryMapping> PhonebookEntryMappingSettings { get; private set; }
            
            /// <summary>
            /// The managers are created without a path, so nothing is read here; Main assigns their
            /// paths afterwards.
            /// </summary>
            static Settings()
            {
                ServerSettings = new SettingsManager<ServerSettings>();
                PhonebookEntryMappingSettings = new SettingsManager<PhonebookEntryMapping>();
            }
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            string pbpath = DataManager.APPDATA_DIRECTORY;

            Settings.ServerSettings.Path = pbpath + "\\ServerSettings.xml";
            Settings.PhonebookEntryMappingSettings.Path = pbpath + "\\MappingSettings.xml";

            // Upgrade copies user settings from a previous application version; clearing and
            // saving the flag limits the migration to one run.
            if (Properties.Settings.Default.UpgradeRequired)
            {
                Properties.Settings.Default.Upgrade();
                // Mono saves each setting this run has not set as an empty value, so every setting
                // is set to the value it reads now.
                foreach (System.Configuration.SettingsProperty property in Properties.Settings.Default.Properties)
                {
                    Properties.Settings.Default[property.Name] = Properties.Settings.Default[property.Name];
                }
                Properties.Settings.Default.UpgradeRequired = false;
                Properties.Settings.Default.Save();
            }

            // Removing the dashes gives a 32-character hex name for the mutex.
            AppID = ApplicationID.ToString().Replace("-", "");

            using (Mutex mutex = new Mutex(false, AppID))
            {

                // Detect if the Phonebook client is already running.
                if (!mutex.WaitOne(0, false))
                {
                    // WaitOne(0) returns at once; when another process holds the mutex, an empty
                    // file named show is created in the app data directory and this process exits,
                    // ignoring any file error.
                    try
                    {
                        System.IO.File.Create(DataManager.APPDATA_DIRECTORY + @"\show").Dispose();
                    }
                    catch { }
                    return;
                }
                GC.Collect();
                // Both calls must come before the first window is created;
                // SetCompatibleTextRenderingDefault throws once one exists.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                // Blocks in the message loop until the Splash form closes.
                Application.Run(new Splash());
                // Keeps the mutex referenced until the message loop returns.
                GC.KeepAlive(mutex);
            }

        }

        public static Guid ApplicationID
        {
            get
            {
                Assembly assembly = Assembly.GetEntryAssembly();
                object[] attributes = assembly.GetCustomAttributes(typeof(GuidAttribute), false);
                // With no GuidAttribute on the entry assembly, or an unparsable value, Guid.Empty
                // is returned instead of throwing.
                if (attributes.Length == 0) return Guid.Empty;
                try
                {
                    return new Guid(((GuidAttribute)attributes[0]).Value);
                }
                catch
                {
                    return Guid.Empty;
                }
            }
        }



    }
}
