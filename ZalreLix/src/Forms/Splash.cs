using System;
using System.IO;
using System.Windows.Forms;
using Licensing;
using ZalreLix.Classes;
using ZalreLix.DataModel;

namespace ZalreLix.Forms
{
    /// <summary>
    /// The first window of the session: loads the settings, checks the licence and then hands
    /// over to Main. Its message loop lasts until Main closes.
    /// </summary>
    public partial class Splash : Form
    {
        public Splash()
        {
            InitializeComponent();
        }

        private void Splash_Shown(object sender, EventArgs e)
        {
            Refresh();

            Reload(Program.Settings.ServerSettings);

            // A shared mapping file, where one is set, replaces the local MappingSettings.xml.
            string mappingPath = Program.Settings.ServerSettings.Settings.MappingPath;
            if (!string.IsNullOrEmpty(mappingPath))
            {
                Program.Settings.PhonebookEntryMappingSettings.Path = mappingPath;
            }
            Reload(Program.Settings.PhonebookEntryMappingSettings);

            CALLicense license = null;
            try
            {
                license = CALLicense.Deserialize(Program.Settings.ServerSettings.Settings.LicensePath);
            }
            catch { }

            // A licence without an expiry date never expires.
            if (license == null || !license.IsValid() || license.Expiry < DateTime.Now)
            {
                MessageBox.Show(this,
                    "The Phonebook license is missing, invalid or has expired.\n\nPlease contact your administrator.",
                    "License",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                );
                Close();
                return;
            }
            Program.License = license;

            Hide();
            Main main = new Main();
            main.FormClosed += delegate { Close(); };
            main.Show();
        }

        /// <summary>
        /// A settings file that does not exist leaves the defaults.
        /// </summary>
        private static void Reload<T>(SettingsManager<T> manager) where T : IUpdateable<T>, new()
        {
            if (File.Exists(manager.Path))
            {
                manager.Reload();
            }
        }
    }
}
