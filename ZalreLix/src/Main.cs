/*
 * Loads directory entries on a BackgroundWorker and shows them in an owner-drawn list that the
 * search box filters, with email, remote-connect and CSV export actions on the selection.
 * Main_Shown calls LoadPhonebook, which resets the UI and starts the worker. worker_DoWork fetches
 * the book, and worker_RunWorkerCompleted applies the licence cap, binds the entries and matches
 * the Windows user. Settings PropertyChanged events raise a flag that the Options handler checks
 * to decide on a reload. Minimising hides the form to the tray, and Restore brings it back from
 * the tray icon, the tray menu or a file named "show" in the app data directory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;
using ZalreLix.DataModel;

namespace ZalreLix
{
    public partial class Main : Form
    {
        /// <summary>
        /// Rebuilt on every LoadPhonebook call from the current SQL server and database settings;
        /// it is null until Main_Shown makes the first call.
        /// </summary>
        private DataManager _client;
        /// <summary>
        /// Last book taken from a successful load; it starts empty so the completion handler has
        /// something to check and bind even when the first load fails.
        /// </summary>
        Phonebook book = new Phonebook();
        string _pattern = "";

        /// <summary>
        /// Set by both Exit menu items just before Application.Exit, so Main_FormClosing lets that
        /// close through instead of minimising.
        /// </summary>
        private bool _exitApp;
        /// <summary>
        /// True only while Restore shows the window and applies _prevState, so Main_Resize does not
        /// hide it again.
        /// </summary>
        private bool _restoring;

        /// <summary>
        /// State that Restore applies; Main_Load seeds it, Minimise records it and Main_Resize
        /// keeps it current.
        /// </summary>
        private FormWindowState _prevState;
        /// <summary>
        /// Raised by any property change on either watched settings object and cleared when Options
        /// opens, so only changes made during that dialog cause a reload.
        /// </summary>
        private bool _serverSettingsChanged = false;
        /// <summary>
        /// Set when LoadPhonebook runs while the worker is busy; the completion handler clears it
        /// and starts one more run.
        /// </summary>
        private bool _reloadPending = false;

        public Main()
        {
            InitializeComponent();

            // Both settings objects share one handler, which ignores the property name, so any
            // change at all counts.
            Program.Settings.ServerSettings.Settings.PropertyChanged += new PropertyChangedEventHandler(Settings_PropertyChanged);
            Program.Settings.PhonebookEntryMappingSettings.Settings.PropertyChanged += new PropertyChangedEventHandler(Settings_PropertyChanged);
        }

        /// <summary>
        /// A form that starts minimised records Normal, so the first Restore does not bring it back
        /// still minimised.
        /// </summary>
        private void Main_Load(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
            {
                _prevState = FormWindowState.Normal;
            }
            else
            {
                _prevState = WindowState;
            }

            // Appends the product version to the designer title, giving "Phonebook v" followed by
            // Application.ProductVersion.
            Text = string.Format("{0} v{1}", Text, System.Windows.Forms.Application.ProductVersion);
        }

        /// <summary>
        /// The first tick comes one second after Main_Shown; the timer is stopped while registering
        /// so a slow call cannot overlap the next tick, then restarted at 60*60*1000 = 3,600,000
        /// ms, so later ticks come hourly.
        /// </summary>
        private void RegisterComputer_Tick(object sender, EventArgs e)
        {
            Timer timer = sender as Timer;
            timer.Stop();

            _client.RegisterComputer();

            timer.Interval = 60 * 60 * 1000;
            timer.Start();
        }


        /// <summary>
        /// Uses whatever settings are current, so calling it after Options applies new server
        /// details; image synchronisation runs on the UI thread right after the worker is started.
        /// </summary>
        private void LoadPhonebook()
        {
            _client = new DataManager(Program.Settings.ServerSettings.Settings.SQLServerName, Program.Settings.ServerSettings.Settings.SQLDatabaseName);

            // Set up the UI for a load
            txtSearch.Text = "";
            // Search stays read-only until worker_RunWorkerCompleted binds real entries.
            txtSearch.ReadOnly = true;
            // Binding an empty list clears the old rows before the new load arrives.
            lstBook.DataSource = new List<PhonebookEntry>();
            lstBook.Invalidate();

            toolStripStatusLabelCount.Text = "";
            toolStripStatusLabelStatus.Text = "Connecting...";

            // Kick off a worker thread to do the loading; while one still runs, it loads again
            // when it completes, so the new settings take effect.

            if (worker.IsBusy) _reloadPending = true;
            else worker.RunWorkerAsync();

            // Synchronize images
            _client.SynchroniseImages(Program.Settings.ServerSettings.Settings.PhotoPath);
        }


        /// <summary>
        /// Runs on a pool thread and touches no controls; the book goes back through e.Result, and
        /// anything thrown here reaches the completion handler as ce.Error.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = DataManager.GetPhonebook(
                Program.Settings.ServerSettings.Settings.ADPath,
                Program.Settings.ServerSettings.Settings.ADQuery,
                Program.Settings.PhonebookEntryMappingSettings.Settings
            );
        }

        /// <summary>
        /// Runs on the UI thread; order matters, since the pending-reload check must come before
        /// anything from this result is shown.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs ce)
        {
            // The result of a run started under old settings is dropped; the UI stays in its
            // "Connecting..." state until the fresh run finishes.
            if (_reloadPending)
            {
                _reloadPending = false;
                worker.RunWorkerAsync();
                return;
            }

            // If the worker failed or its result is not a Phonebook, the previous book is kept and
            // the licence check and display below run against it.
            if (ce.Error == null && ce.Result is Phonebook) book = ce.Result as Phonebook;
            // Worked example with CALTotal = 100: chosen = floor(100 * 1.2) = 120. With 130
            // entries, diff = 30 and randomised = 10, so ten random entries are removed to leave
            // 120. With 110 entries only the informational message shows. With 100 or fewer,
            // nothing happens.
            if (book.Entries.Count > Program.License.CALTotal)
            {
                int diff = book.Entries.Count - Program.License.CALTotal;
                int chosen = (int)Math.Floor(Program.License.CALTotal * 1.2f);
                int randomised = book.Entries.Count - chosen;

                // Above the 20% allowance the list is cut down to 'chosen' entries after the
                // warning.
                if (book.Entries.Count > chosen)
                {
                    // Tell them that book.Entries.Count is too many
                    MessageBox.Show(this,
                        "You have exceeded the number of entries you are allowed in your license.  Your license allows you to see " + Program.License.CALTotal + " entries in your Phonebook which you have exceeded by " + diff + ".  You may continue to use the Phonebook but the number of entries have been capped (randomly) to " + chosen + ".\n\nPlease contact your administrator to purchase a new license for more than " + book.Entries.Count + " entries (which will also make this message go away).",
                        "License Limit Exceeded",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation
                    );

                    // Each pass removes one entry at a random index, so after 'randomised' passes
                    // exactly 'chosen' entries remain. rand.Next(Count) may pick any entry, the last
                    // one included.
                    Random rand = new Random();
                    for (int i = 0; i < randomised; i++)
                    {
                        book.Entries.RemoveAt(rand.Next(book.Entries.Count));
                    }
                }
                else if (book.Entries.Count <= chosen)
                {
                    // Reached when the count lies between CALTotal + 1 and chosen inclusive; the
                    // list is left whole.
                    MessageBox.Show(this,
                        "Your license allows you to see " + Program.License.CALTotal + " entries in your Phonebook.  You have exceeded this limit by " + diff + " entries.  However you may continue to use the Phonebook without restrictions.\n\nPlease contact your administrator to purchase a new license for more than " + book.Entries.Count + " entries (which will also make this message go away).",
                        "License Limit Exceeded",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk
                    );
                }
            }


            // Set UI stuff
            toolStripStatusLabelStatus.Text = book.Source.ToString();
            // After capping, this shows the capped count, not the number the server returned.
            toolStripStatusLabelCount.Text = book.Entries.Count + " Employees Found"; 

            // Binds the book's own list; later searches rebind to FindEntries results, and removed
            // entries do not come back.
            lstBook.DataSource = book.Entries;
            txtSearch.ReadOnly = false;

            try
            {
                // Lower-cased so the compare below ignores case on both sides.
                string username = WindowsIdentity.GetCurrent().Name.ToLower();
                int pos = username.IndexOf('\\') + 1;

                if (pos > 0)
                {
                    username = username.Substring(pos, username.Length - pos);
                }

                // Find returns the first match only, and leaves Program.CurrentUser unchanged when
                // nobody matches. An entry with a null Username never matches.
                PhonebookEntry pbe = book.Entries.Find(delegate(PhonebookEntry e)
                {
                    if (e.Username != null && username == e.Username.ToLower()) return true;
                    return false;
                });

                if (pbe != null)
                {
                    Program.CurrentUser = pbe;
                }
            }
            catch (System.Security.SecurityException ex)
            {
                // Only SecurityException is caught here; Program.CurrentUser keeps its earlier
                // value.
                MessageBox.Show("Unable to determine current user.\n\n" + ex.Message
                    , "Current User"
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Error
                );
            }
        }

        /// <summary>
        /// Lets Restore marshal a call to itself onto the UI thread.
        /// </summary>
        delegate void DoRestore();

        /// <summary>
        /// Cleared once a "show" file cannot be deleted; after that, new "show" files no longer
        /// restore the window.
        /// </summary>
        bool _watchForShow = true;
        /// <summary>
        /// Raised on the watcher's thread, so it relies on Restore's Invoke. It matches only a file
        /// named exactly "show", and deletes it so a later creation fires again.
        /// </summary>
        void File_Created(object sender, FileSystemEventArgs e)
        {
            if (_watchForShow && e.Name == "show")
            {
                Restore();
                try
                {
                    File.Delete(e.FullPath);
                }
                catch
                {
                    _watchForShow = false;
                }
            }
        }

        /// <summary>
        /// Tooltip text follows the DoubleClick setting; it is refreshed on first show and every
        /// time Options closes.
        /// </summary>
        private void UpdateToolTip()
        {
            tip.SetToolTip(
                lstBook,
                "Double-click an employee to " + DataManager.ActionToString(Properties.Settings.Default.DoubleClick)
            );
        }

        /// <summary>
        /// Each keystroke filters the whole loaded book and rebinds, so the status count shows
        /// matches, not the total.
        /// </summary>
        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            _pattern = txtSearch.Text;
            List<PhonebookEntry> results = book.FindEntries(_pattern);
            lstBook.DataSource = results;
            toolStripStatusLabelCount.Text = results.Count + " Employees Found";
        }

        /// <summary>
        /// Draws text inside src and returns the part of src on the other side of it. Near draws on
        /// the left and returns the rest to its right; Far draws on the right and returns the rest
        /// to its left. With src X = 16, width 300 and a text 80 wide, Near returns X = 96, width
        /// 220, while Far returns X = 16, width 220.
        /// </summary>
        private Rectangle Print(Graphics g, Font f, Color c, Rectangle src, StringAlignment align, string text)
        {
            Rectangle r;

            SizeF size = g.MeasureString(text, f);
            // Center is handled as Near, so the returned rectangle is the space to the right.
            if (align == StringAlignment.Center) align = StringAlignment.Near;
            if (align == StringAlignment.Near)
            {
                r = new Rectangle((int)(src.X + size.Width), src.Y, (int)(src.Width - size.Width), src.Height);
            }
            else
            {
                r = new Rectangle(src.X, src.Y, (int)(src.Width - size.Width), src.Height);
            }

            // Draw it
            using (StringFormat sf = new StringFormat())
            using (SolidBrush brush = new SolidBrush(c))
            {
                sf.Trimming = StringTrimming.EllipsisCharacter;
                sf.Alignment = align;
                // Text sits at the bottom of its row and is cut with an ellipsis if it does not
                // fit.
                sf.LineAlignment = StringAlignment.Far;
                g.DrawString(text, f, brush, src, sf);
            }

            return r;
        }

        /// <summary>
        /// Layout for the designer's ItemHeight of 68: padding 6 leaves 56 px, split into three 18
        /// px text rows. A 12 px bar on the left is orange when selected and IndianRed otherwise,
        /// and text starts at X + 16.
        /// </summary>
        private void lstBook_DrawItem(object sender, DrawItemEventArgs e)
        {
            // DrawItem can arrive with index -1, as for an empty list, and such events are
            // ignored.
            if (e.Index < 0 || e.Index >= lstBook.Items.Count)
            {
                return;
            }

            PhonebookEntry pe = lstBook.Items[e.Index] as PhonebookEntry;
            if (pe != null)
            {
                // Highlight selected item
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    e.Graphics.FillRectangle(
                        Brushes.Beige,
                        e.Bounds.X + 12,
                        e.Bounds.Y,
                        e.Bounds.Width - 12,
                        e.Bounds.Height - 1);
                    e.Graphics.FillRectangle(
                        Brushes.Orange,
                        e.Bounds.X,
                        e.Bounds.Y,
                        12,
                        e.Bounds.Height);
                }
                else
                {
                    using (SolidBrush b = new SolidBrush(lstBook.BackColor))
                    {
                        e.Graphics.FillRectangle(
                            b,
                            e.Bounds.X + 12,
                            e.Bounds.Y,
                            e.Bounds.Width - 12,
                            e.Bounds.Height - 1);
                    }
                    e.Graphics.FillRectangle(
                        Brushes.IndianRed,
                        e.Bounds.X,
                        e.Bounds.Y,
                        12,
                        e.Bounds.Height);
                }

                // Draw separator line
                e.Graphics.DrawLine(
                    Pens.IndianRed,
                    e.Bounds.X,
                    e.Bounds.Bottom - 1,
                    e.Bounds.Right,
                    e.Bounds.Bottom - 1
                );

                Font f = lstBook.Font;
                // A bold font is built for each item and disposed at the end of the method.
                Font fBold = new Font(f, FontStyle.Bold);

                int padding = 6;

                Image image = null;

                // A photo is looked up by username under the app data "photos" folder, as
                // <username>.jpg.
                if (File.Exists(DataManager.APPDATA_DIRECTORY + "photos" + Path.DirectorySeparatorChar + pe.Username + ".jpg"))
                {
                    image = Image.FromFile(DataManager.APPDATA_DIRECTORY + "photos" + Path.DirectorySeparatorChar + pe.Username + ".jpg");
                }

                // If the image is too tall for the item, replace it with the silhouette image
                if (image != null)
                {
                    // Anything taller than 68 - 12 = 56 px falls back to the silhouette; width is
                    // not checked.
                    if (image.Height > e.Bounds.Height - padding * 2)
                    {
                        image.Dispose();
                        image = null;
                    }
                }
                if (image == null)
                {
                    image = Properties.Resources.Silhouette_Head;
                }

                int iw = image.Width;
                int ih = image.Height;

                int third = (e.Bounds.Height - padding * 2) / 3;

                // The image is drawn at its own size, right-aligned with 6 px margins, inside a
                // black frame of the same size.
                e.Graphics.DrawImage(image, (e.Bounds.Right - iw - padding), e.Bounds.Y + padding, iw, ih);
                e.Graphics.DrawRectangle(Pens.Black, (e.Bounds.Right - iw - padding), e.Bounds.Y + padding, iw, ih);
                image.Dispose();

                // The three text rows run from X + 16 to the left edge of the photo, with padding
                // on each side of it.
                Rectangle r1 = new Rectangle(e.Bounds.X + 16, e.Bounds.Y + padding, e.Bounds.Width - 16 - iw - padding * 2, third);
                Rectangle r2 = new Rectangle(e.Bounds.X + 16, e.Bounds.Y + padding + third, e.Bounds.Width - 16 - iw - padding * 2, third);
                Rectangle r3 = new Rectangle(e.Bounds.X + 16, e.Bounds.Y + padding + third * 2, e.Bounds.Width - 16 - iw - padding * 2, third);

                // Only non-empty numbers are kept, in the order extension, telephone, mobile; an
                // entry with only a mobile shows it on the first row.
                List<string> numbers = new List<string>();
                if (!string.IsNullOrEmpty(pe.TelephoneShortDial)) numbers.Add(string.Format("Ext. {0}", pe.TelephoneShortDial));
                if (!string.IsNullOrEmpty(pe.Telephone)) numbers.Add(pe.Telephone);
                if (!string.IsNullOrEmpty(pe.Mobile)) numbers.Add(pe.Mobile);

                // Each row prints its number on the right first, so the name, email or position
                // printed after it is trimmed to the space left of the number; row one shows
                // "Surname, GivenName" in bold.
                if (numbers.Count >= 1) r1 = Print(e.Graphics, fBold, Color.Black, r1, StringAlignment.Far, numbers[0]);
                r1 = Print(e.Graphics, fBold, Color.Black, r1, StringAlignment.Near, String.Format("{1}, {0}", pe.GivenName, pe.Surname));

                if (numbers.Count >= 2) r2 = Print(e.Graphics, f, Color.Gray, r2, StringAlignment.Far, numbers[1]);
                r2 = Print(e.Graphics, f, Color.Gray, r2, StringAlignment.Near, pe.Email);

                if (numbers.Count >= 3) r3 = Print(e.Graphics, f, Color.Gray, r3, StringAlignment.Far, numbers[2]);
                r3 = Print(e.Graphics, f, Color.Gray, r3, StringAlignment.Near, pe.Position);

                fBold.Dispose();
            }
        }

        /// <summary>
        /// Runs the action chosen in settings on the single focused item; any other setting value
        /// does nothing.
        /// </summary>
        private void lstBook_DoubleClick(object sender, EventArgs e)
        {
            if (lstBook.SelectedItem != null)
            {
                PhonebookEntry pe = lstBook.SelectedItem as PhonebookEntry;
                if (pe != null)
                {
                    switch (Properties.Settings.Default.DoubleClick)
                    {
                        case DataModel.Action.SendEmail: Functions.OpenEmail(pe.Email); break;
                        case DataModel.Action.Connect: ConnectToEntry(pe); break;
                        default: break;
                    }
                }
            }
        }

        /// <summary>
        /// Rows depend on the list's width, so a resize repaints every item.
        /// </summary>
        private void lstBook_SizeChanged(object sender, EventArgs e)
        {
            lstBook.Invalidate();
        }

        /// <summary>
        /// Gathers the email of every selected entry, so one message is addressed to the whole
        /// multi-selection.
        /// </summary>
        private void sendEmailToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (lstBook.SelectedItems.Count > 0)
            {
                List<string> addresses = new List<string>(lstBook.SelectedItems.Count);
                foreach (PhonebookEntry item in lstBook.SelectedItems)
                {
                    addresses.Add(item.Email);
                }
                Functions.OpenEmail(addresses);
            }
        }

        private void Main_Resize(object sender, EventArgs e)
        {
            // Minimising hides the form, so it lives only in the tray; _prevState keeps the last
            // non-minimised state for Restore. Mono raises a Minimized resize while Restore shows
            // the window again, which must not hide it.
            if (WindowState == FormWindowState.Minimized && !_restoring)
            {
                Hide();
                return;
            }

            // Tracks maximise and normal changes so Restore returns to the latest one.
            if (_prevState != WindowState)
            {
                _prevState = WindowState;
            }
        }

        /// <summary>
        /// Records the current state first; the Resize event that follows then hides the form.
        /// </summary>
        private void Minimise()
        {
            _prevState = WindowState;
            WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// Reloads only on OK and only if a watched setting changed while the dialog was open; the
        /// tooltip is refreshed whatever the result.
        /// </summary>
        private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _serverSettingsChanged = false;

            using (Options frm = new Options())
            {
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    if (_serverSettingsChanged)
                    {
                        LoadPhonebook();
                    }
                }

                UpdateToolTip();
            }
        }

        void Settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _serverSettingsChanged = true;
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _exitApp = true;
            Application.Exit();
        }

        /// <summary>
        /// Only user closes, Application.Exit calls and CloseReason.None are handled; other reasons
        /// close normally. With MinimiseOnClose set and no Exit item used, the close is cancelled
        /// and the window goes to the tray.
        /// </summary>
        private void Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing || e.CloseReason == CloseReason.ApplicationExitCall || e.CloseReason == CloseReason.None)
            {
                if (!_exitApp && ZalreLix.Properties.Settings.Default.MinimiseOnClose)
                {
                    e.Cancel = true;
                    Minimise();
                }
            }
        }

        /// <summary>
        /// Callable from any thread; calls from other threads are re-dispatched through Invoke.
        /// </summary>
        private void Restore()
        {
            if (InvokeRequired)
            {
                Invoke(new DoRestore(Restore));
                return;
            }

            // A window that is already visible is minimised first, which records its state and
            // hides it, so the show sequence below runs the same way in both cases.
            if (this.WindowState != FormWindowState.Minimized)
            {
                Minimise();
            }

            _restoring = true;
            this.Show();
            this.WindowState = _prevState;
            _restoring = false;
            this.BringToFront();
            // Focus goes to the search box so typing starts filtering straight away.
            this.txtSearch.Focus();
        }

        private void cmiShow_Click(object sender, EventArgs e)
        {
            Restore();
        }

        private void cmiExit_Click(object sender, EventArgs e)
        {
            _exitApp = true;
            Application.Exit();
        }

        private void notifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Restore();
            }
        }

        /// <summary>
        /// Connect is enabled only for exactly one selected row and only when UseSQL is set; Send
        /// Email is never disabled here.
        /// </summary>
        private void bookMenu_Opening(object sender, CancelEventArgs e)
        {
            connectToolStripMenuItem.Enabled = false;

            if (this.lstBook.SelectedItems.Count == 1)
            {
                if (Program.Settings.ServerSettings.Settings.UseSQL)
                {
                    connectToolStripMenuItem.Enabled = true;
                }
            }
        }

        private void connectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ConnectToEntry(lstBook.SelectedItem as PhonebookEntry);
        }

        /// <summary>
        /// Entries with no username do nothing. An address found for the username is passed as the
        /// argument to the configured VNC program; lookup or launch failures are shown as one error
        /// message.
        /// </summary>
        private void ConnectToEntry(PhonebookEntry pbe)
        {
            try
            {
                if (pbe != null && pbe.Username != null)
                {
                    string ipAddress = _client.GetIPAddressForUsername(pbe.Username);
                    if (ipAddress != null)
                    {
                        System.Diagnostics.Process.Start(ZalreLix.Properties.Settings.Default.VNCLocation, ipAddress);
                    }
                    else
                    {
                        MessageBox.Show(this,
                            "Could not determine address of remote computer.",
                            "Connect",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this,
                    "Could not launch the VNC Viewer.\n\n" + ex.Message,
                    "Connect",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// IndexFromPoint gives -1 on empty space below the rows, which is never selected, so a
        /// right-click there clears the selection.
        /// </summary>
        private void lstBook_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                int index = lstBook.IndexFromPoint(e.Location);
                // Right-clicking outside the selection selects only the clicked row, so the
                // context menu acts on that row. Right-clicking inside a multi-selection keeps it
                // for Send Email. Emptying the bound list's selection makes its first row current,
                // which Mono selects again unless that row is current already.
                if (!lstBook.SelectedIndices.Contains(index))
                {
                    lstBook.BindingContext[lstBook.DataSource].Position = 0;
                    lstBook.SelectedIndices.Clear();
                    lstBook.SelectedIndex = index;
                }

            }
        }

        /// <summary>
        /// Writes one line per entry: surname, given name, telephone, extension, mobile and email,
        /// joined with commas. The suggested name carries today's date in dd-MM-yyyy form.
        /// </summary>
        private void exportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Title = "Export Phonebook";
            dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            dlg.OverwritePrompt = true;
            dlg.Filter = "Comma-Seperated File (*.csv)|*.csv";
            dlg.FileName = "Phonebook " + DateTime.Now.ToString("dd-MM-yyyy") + ".csv";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Exports whatever list is bound, which after a search is the filtered results,
                // not the whole book.
                List<PhonebookEntry> entries = lstBook.DataSource as List<PhonebookEntry>;
                if (entries != null)
                {
                    StringBuilder buffer = new StringBuilder();
                    foreach (PhonebookEntry pe in entries)
                    {
                        buffer.AppendLine(
                            String.Join(
                                ",",
                                new string[]
                                {
                                    pe.Surname,
                                    pe.GivenName,
                                    pe.Telephone,
                                    pe.TelephoneShortDial,
                                    pe.Mobile,
                                    pe.Email
                                }
                            )
                        );
                    }
                    try
                    {
                        // Write errors are reported, and no file is assumed written.
                        File.WriteAllText(dlg.FileName, buffer.ToString());
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(this,
                            "Could not export the Phonebook.\n" + ex.Message,
                            "Export",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// LoadPhonebook must come first because it creates the _client that RegisterComputer uses.
        /// </summary>
        private void Main_Shown(object sender, EventArgs e)
        {
            LoadPhonebook();

            _client.RegisterComputer();

            UpdateToolTip();

            Timer timerRegister = new Timer();
            timerRegister.Interval = 1000; // 1 second only, initial registration
            timerRegister.Tick += new EventHandler(RegisterComputer_Tick);
            timerRegister.Start();

            // If the watcher cannot be created, the error is swallowed and the "show" file has no
            // effect.
            try
            {
                FileSystemWatcher fsw = new FileSystemWatcher(DataManager.APPDATA_DIRECTORY);
                fsw.IncludeSubdirectories = false;
                fsw.Created += new FileSystemEventHandler(File_Created);
                fsw.EnableRaisingEvents = true;
            }
            catch { }
        }

        private void userGuideToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The guide is expected beside the entry assembly, as "User Guide.pdf".
            string path = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location)
                + "\\User Guide.pdf";

            if (File.Exists(path))
            {
                // The PDF is opened through the shell, so it relies on a registered PDF handler;
                // launch errors are shown as a warning.
                try
                {
                    System.Diagnostics.Process.Start(path);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this,
                        "There was an issue opening the user guide.\n\n" + ex.Message,
                        "User Guide",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning
                    );
                }
            }
            else
            {
                MessageBox.Show(this,
                    "Could not find the user guide in the Phonebook application directory.",
                    "User Guide",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning
                );
            }
        }
    }
}
