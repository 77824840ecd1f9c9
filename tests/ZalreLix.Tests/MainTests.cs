/*
 * User-interface tests that open Main through the UI helpers. They check what Main lists, the
 * search, the licence limit, row photos, export, the tray and the menu commands. Tests that set
 * ADPath to UI.NoDirectory work from the cache file instead of the directory.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Windows.Forms;
using Xunit;
using ZalreLix.DataModel;

namespace ZalreLix.Tests
{
    public class MainTests
    {
        [Fact]
        public void WithoutTheDirectoryMainShowsTheCachedPeopleAndSearchFilters()
        {
            // With the directory unreachable, Main must load the cache written below, so the
            // status reads File.
            UI.StandIns().ADPath = UI.NoDirectory;
            Phonebook cache = new Phonebook();
            // Amy's username is the current Windows account name, which makes her the current user
            // once Main has loaded.
            cache.Entries.AddRange(new[] {
                new PhonebookEntry("Jane", "Smith", "12345678", "", "", "", "jane@zalrelix.test", "Accountant", "jsmith"),
                new PhonebookEntry("John", "Smith", "87654321", "", "", "", "john@zalrelix.test", "Engineer", null),
                new PhonebookEntry("Amy", "Jones", "", "", "", "", "amy@zalrelix.test", "Engineer", WindowsIdentity.GetCurrent().Name) });
            cache.Serialize();
            // Cleared here, so the later assertion shows that Main itself set the current user.
            Program.CurrentUser = null;

            using (Main main = UI.OpenMain())
            {
                Assert.Equal("File", UI.Status(main));
                Assert.Equal("3 Employees Found", UI.Count(main));
                // Cached entries are listed in the order they were written, not re-sorted.
                Assert.Equal(new[] { "Jane Smith", "John Smith", "Amy Jones" }, UI.Listed(main).Select(e => e.Fullname));
                Assert.Equal("Amy Jones", Program.CurrentUser.Fullname);

                // Setting the text filters the list; both terms must match, which leaves only John
                // Smith, and the count label follows.
                UI.Get<TextBox>(main, "txtSearch").Text = "smith eng";
                Assert.Equal(new[] { "John Smith" }, UI.Listed(main).Select(e => e.Fullname));
                Assert.Equal("1 Employees Found", UI.Count(main));
            }
        }

        [Fact]
        public void MainLoadsTheDirectoryAndFindsTheCurrentUser()
        {
            UI.StandIns();
            using (Main main = UI.OpenMain())
            {
                Assert.Equal("Server", UI.Status(main));
                Assert.Equal("6 Employees Found", UI.Count(main));
                // The stored username is the lower-cased account name.
                Assert.Equal(WindowsIdentity.GetCurrent().Name.ToLower(), Program.CurrentUser.Username);
                Assert.Equal("Alex Morgan", Program.CurrentUser.Fullname);
            }
        }

        [Fact]
        public void MoreThanTwentyPercentOverTheLicenceCapsTheListAtRandom()
        {
            UI.StandIns();
            List<string> boxes;
            // Six people are in the directory; with a licence of 4, six is more than 4 × 1.2 =
            // 4.8, so a warning is shown and the list is cut to four.
            using (Main main = UI.OpenMain(out boxes, 4))
            {
                Assert.StartsWith("You have exceeded the number of entries", boxes.Single());
                Assert.Equal(4, UI.Listed(main).Count);
                Assert.Equal("4 Employees Found", UI.Count(main));
            }
            // With 5, the limit is 5 × 1.2 = 6 and six entries do not exceed it, so only a notice
            // is shown and all six stay listed.
            using (Main main = UI.OpenMain(out boxes, 5))
            {
                Assert.StartsWith("Your license allows you to see 5 entries", boxes.Single());
                Assert.Equal(6, UI.Listed(main).Count);
            }
        }

        [Fact]
        public void RowsShowTheSynchronisedPhotoOrTheSilhouette()
        {
            UI.StandIns();
            string local = DataManager.APPDATA_DIRECTORY + "photos" + Path.DirectorySeparatorChar;
            // Deleting the local photo folder makes Main copy the photos again; the test waits for
            // two of them to arrive.
            if (Directory.Exists(local)) Directory.Delete(local, true);
            using (Main main = UI.OpenMain())
            {
                UI.Pump(() => File.Exists(local + "jsmith.jpg") && File.Exists(local + "bnguyen.jpg"));
                System.Threading.Thread.Sleep(300);
                ListBox list = UI.Get<ListBox>(main, "lstBook");
                Func<string, Color> draw = delegate (string username)
                {
                    using (Bitmap bitmap = new Bitmap(400, 68))
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        int index = UI.Listed(main).FindIndex(e => e.Username == username);
                        // lstBook_DrawItem is private, so reflection calls it with a bitmap-backed
                        // Graphics to render one 400 × 68 row for the given user.
                        typeof(Main).GetMethod("lstBook_DrawItem", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                            .Invoke(main, new object[] { list, new DrawItemEventArgs(g, list.Font, new Rectangle(0, 0, 400, 68), index, DrawItemState.None) });
                        // Reads a single pixel near the right edge of the drawn row.
                        return bitmap.GetPixel(400 - 6 - 20, 6 + 25);
                    }
                };
                Color photo = draw("jsmith");
                // Jane's row must show her photo, bluish at that point, while Bao Nguyen's row
                // must match the silhouette image pixel exactly.
                Assert.True(photo.B > 150 && photo.R < 100, photo.ToString());
                Assert.Equal(Properties.Resources.Silhouette_Head.GetPixel(20, 25), draw("bnguyen"));
            }
        }

        [Fact]
        public void ExportWritesTheListAsShown()
        {
            UI.StandIns();
            string file = Path.Combine(Path.GetTempPath(), "zalrelix-export.csv");
            File.Delete(file);
            using (Main main = UI.OpenMain())
            {
                // The export follows the search, so only the two Smiths are written.
                UI.Get<TextBox>(main, "txtSearch").Text = "smith";
                // The delegate is given forms opened by the click; it ignores all but the one
                // titled Export Phonebook, where it enters the path and presses the save button.
                UI.Modal(() => UI.Get<ToolStripMenuItem>(main, "exportToolStripMenuItem").PerformClick(), delegate (Form f)
                {
                    if (f.Text != "Export Phonebook") return false;
                    CommonDialog dialog = UI.Get<CommonDialog>(f, "owner");
                    UI.Get<ComboBox>(dialog, "fileNameComboBox").Text = file;
                    UI.Get<Button>(dialog, "openSaveButton").PerformClick();
                    return true;
                });
            }
            // Each line is surname, given name, telephone, telephone short dial, mobile and email,
            // with no header line.
            Assert.Equal(new[] {
                "Smith,Emma,(03) 8765 4321,,0422 333 444,emma.smith@zalrelix.test",
                "Smith,Jane,1234 5678,4102,0498 765 432,jane.smith@zalrelix.test" }, File.ReadAllLines(file));
        }

        [Fact]
        public void TheTrayHidesShowsAndExits()
        {
            UI.StandIns().ADPath = UI.NoDirectory;
            using (Main main = UI.OpenMain())
            {
                // With minimise-on-close set, closing only hides Main and leaves it undisposed;
                // the tray menu then shows it again or exits.
                Properties.Settings.Default.MinimiseOnClose = true;
                main.Close();
                UI.Pump(() => !main.Visible);
                Assert.False(main.IsDisposed);

                UI.Get<ToolStripMenuItem>(main, "cmiShow").PerformClick();
                UI.Pump(() => main.Visible && main.WindowState == FormWindowState.Normal);

                UI.Get<ToolStripMenuItem>(main, "cmiExit").PerformClick();
                UI.Pump(() => main.IsDisposed || !main.Visible);
            }
        }

        [Fact]
        public void AShowFileInTheAppDataFolderRestoresTheWindow()
        {
            UI.StandIns().ADPath = UI.NoDirectory;
            using (Main main = UI.OpenMain())
            {
                main.Close();
                UI.Pump(() => !main.Visible);
                // Creating a file named show in the app data folder must bring the hidden window
                // back, and the file must then disappear.
                File.Create(DataManager.APPDATA_DIRECTORY + "show").Dispose();
                UI.Pump(() => main.Visible);
                UI.Pump(() => !File.Exists(DataManager.APPDATA_DIRECTORY + "show"));
            }
        }

        [Fact]
        public void FileExitClosesMain()
        {
            UI.StandIns().ADPath = UI.NoDirectory;
            using (Main main = UI.OpenMain())
            {
                UI.Get<ToolStripMenuItem>(main, "exitToolStripMenuItem").PerformClick();
                UI.Pump(() => main.IsDisposed || !main.Visible);
            }
        }

        [Fact]
        public void UserGuideWarnsWhenThereIsNoGuide()
        {
            UI.StandIns().ADPath = UI.NoDirectory;
            using (Main main = UI.OpenMain())
            {
                // UI.Modal returns the message box texts seen while the click ran; exactly one is
                // expected.
                List<string> boxes = UI.Modal(() => UI.Get<ToolStripMenuItem>(main, "userGuideToolStripMenuItem").PerformClick());
                Assert.Equal("Could not find the user guide in the Phonebook application directory.", boxes.Single());
            }
        }
    }
}
