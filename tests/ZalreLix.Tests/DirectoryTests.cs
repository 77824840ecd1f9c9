/*
 * Integration tests that read people through GetPhonebook and copy photos with SynchroniseImages,
 * using the server settings returned by UI.StandIns.
 */
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using ZalreLix.Classes;
using ZalreLix.DataModel;

namespace ZalreLix.Tests
{
    /// <summary>
    /// Against the directory stand-in of stubs/standins.sh.
    /// </summary>
    public class DirectoryTests
    {
        [Fact]
        public void GetPhonebookMapsSortsAndCachesTheDirectory()
        {
            ServerSettings server = UI.StandIns();
            // With the cache removed first, the later offline read can only find what this call
            // wrote.
            File.Delete(DataManager.APPDATA_DIRECTORY + "phonebook.dat");
            // Position is read from the mail attribute and nothing is mapped to Mobile, so Jane's
            // position equals her email address and her mobile is empty.
            PhonebookEntryMapping map = new PhonebookEntryMapping { Position = "mail", Mobile = null };

            Phonebook book = DataManager.GetPhonebook(server.ADPath, server.ADQuery, map);

            Assert.Equal(Phonebook.DataSource.Server, book.Source);
            Assert.Equal(new[] { "Alex Morgan", "Bao Nguyen", "Dev Patel", "Emma Smith", "Jane Smith", "Chris Williams" }, book.Entries.Select(e => e.Fullname));
            PhonebookEntry jane = book.Entries.Single(e => e.Username == "jsmith");
            Assert.Equal(new[] { "1234 5678", "4102", "", "jane.smith@zalrelix.test" }, new[] { jane.Telephone, jane.TelephoneShortDial, jane.Mobile, jane.Position });

            // With no reachable directory the call falls back to the cache, which must hold the
            // same people in the same order with the same mapped positions.
            Phonebook cached = DataManager.GetPhonebook(UI.NoDirectory, server.ADQuery, map);
            Assert.Equal(Phonebook.DataSource.File, cached.Source);
            Assert.Equal(book.Entries.Select(e => e.Fullname + e.Position), cached.Entries.Select(e => e.Fullname + e.Position));
        }

        [Fact]
        public void SynchroniseImagesCopiesNewPhotosAndLeavesCurrentOnes()
        {
            string photos = UI.StandIns().PhotoPath;
            string local = DataManager.APPDATA_DIRECTORY + "photos" + Path.DirectorySeparatorChar;
            if (Directory.Exists(local)) Directory.Delete(local, true);
            Directory.CreateDirectory(local);
            // A photo already present locally must not be overwritten by the copy from the photo
            // path.
            File.WriteAllText(local + "jsmith.jpg", "current");

            new DataManager().SynchroniseImages(photos);

            UI.Pump(() => File.Exists(local + "bnguyen.jpg") && File.Exists(local + "cwilliams.jpg"));
            // A file can exist before its copy has finished, so the contents are compared only
            // after a further pause.
            Thread.Sleep(500);
            Assert.Equal(File.ReadAllBytes(Path.Combine(photos, "cwilliams.jpg")), File.ReadAllBytes(local + "cwilliams.jpg"));
            Assert.Equal(File.ReadAllBytes(Path.Combine(photos, "bnguyen.jpg")), File.ReadAllBytes(local + "bnguyen.jpg"));
            Assert.Equal("current", File.ReadAllText(local + "jsmith.jpg"));
            Directory.Delete(local, true);
        }
    }
}
