/*
 * Edits private copies of the server and mapping settings in two property grids, along with the
 * user preferences on the General tab, and writes everything back only when OK is pressed.
 */
using System;
using System.Windows.Forms;
using ZalreLix.Classes;
using ZalreLix.DataModel;

namespace ZalreLix
{
    /// <summary>
    /// Edits copies of the settings; OK copies them back with Update, which raises PropertyChanged
    /// only for the values that changed, so Main knows whether to reload. Cancel changes nothing.
    /// </summary>
    public partial class Options : Form
    {
        /// <summary>
        /// Working copies bound to the property grids, so edits made there leave the live settings
        /// untouched until OK.
        /// </summary>
        private ServerSettings _server = new ServerSettings();
        private PhonebookEntryMapping _mapping = new PhonebookEntryMapping();
        /// <summary>
        /// The combo box items are added in this order, so a combo index maps straight back to an
        /// action in this array.
        /// </summary>
        private DataModel.Action[] _actions = (DataModel.Action[])Enum.GetValues(typeof(DataModel.Action));

        public Options()
        {
            InitializeComponent();

            _server.Update(Program.Settings.ServerSettings.Settings);
            _mapping.Update(Program.Settings.PhonebookEntryMappingSettings.Settings);
            pgServer.SelectedObject = _server;
            pgMapping.SelectedObject = _mapping;

            foreach (DataModel.Action a in _actions)
            {
                cboDoubleClick.Items.Add(DataManager.ActionToString(a));
            }
            // IndexOf gives -1 when the saved action is not among the enum values, which leaves
            // nothing selected.
            cboDoubleClick.SelectedIndex = Array.IndexOf(_actions, Properties.Settings.Default.DoubleClick);
            chkMinimiseOnClose.Checked = Properties.Settings.Default.MinimiseOnClose;
            txtVNCLocation.Text = Properties.Settings.Default.VNCLocation;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Program.Settings.ServerSettings.Settings.Update(_server);
            Program.Settings.PhonebookEntryMappingSettings.Settings.Update(_mapping);
            Program.Settings.ServerSettings.Save();
            Program.Settings.PhonebookEntryMappingSettings.Save();

            // SelectedIndex is -1 when nothing is selected; the stored action is then kept.
            if (cboDoubleClick.SelectedIndex >= 0)
            {
                Properties.Settings.Default.DoubleClick = _actions[cboDoubleClick.SelectedIndex];
            }
            Properties.Settings.Default.MinimiseOnClose = chkMinimiseOnClose.Checked;
            Properties.Settings.Default.VNCLocation = txtVNCLocation.Text;
            Properties.Settings.Default.Save();

            // Setting DialogResult on a form shown modally closes it and returns OK to the caller.
            DialogResult = DialogResult.OK;
        }
    }
}
