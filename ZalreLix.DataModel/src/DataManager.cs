/*
 * Provides the phonebook's data access: a SQL Server database reached with Windows integrated
 * security, a directory search that builds a Phonebook, and a copy of photos into the local
 * application data folder. RegisterComputer and SynchroniseImages hand their work to
 * BackgroundWorker threads, return at once and drop any errors there. GetIPAddressForUsername and
 * GetPhonebook run on the caller's thread. GetPhonebook saves each successful search through
 * Phonebook.Serialize and falls back to Phonebook.Deserialize when the search fails, so the caller
 * still gets the last saved copy.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.ComponentModel;
using System.DirectoryServices;
using System.Net;

namespace ZalreLix.DataModel
{
    public enum Action
    {
        SendEmail = 2,
        Connect = 4
    }

    public class DataManager
    {
        
        public const int IP_TIMEOUT = 120;
        public const int IP_RETRY = 15;
        private string _connPhonebook;

        /// <summary>
        /// Builds the connection string once. Each CreateConnection call returns a new, unopened
        /// connection that the caller must open and dispose.
        /// </summary>
        public DataManager(string server, string database)
        {
            SqlConnectionStringBuilder pbbuilder = new SqlConnectionStringBuilder();
            pbbuilder.DataSource = server;
            pbbuilder.InitialCatalog = database;
            pbbuilder.IntegratedSecurity = true;
            
            _connPhonebook = pbbuilder.ToString();
        }

        public string PhonebookConnectionString { get { return _connPhonebook; } }

        public SqlConnection CreateConnection()
        {
            return new SqlConnection(PhonebookConnectionString);
        }

        /// <summary>
        /// Leaves the connection string unset, so the database methods need an instance built with
        /// the two-argument constructor.
        /// </summary>
        public DataManager()
        {
        }

        public static String ActionToString(Action a)
        {
            switch (a)
            {
                case Action.Connect:
                    return "Connect";
                case Action.SendEmail:
                    return "Send Email";
            }
            return string.Empty;
        }

        public void RegisterComputer()
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(Register_DoWork);
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on the worker thread and passes the signed-in user name and this machine's host
        /// name to RegisterHost. Any failure, from opening the connection to running the command,
        /// is caught and dropped, so an unreachable database just leaves nothing recorded.
        /// </summary>
        private void Register_DoWork(object sender, DoWorkEventArgs e)
        {

            using (SqlConnection conn = CreateConnection())
            {
                try
                {
                    string username = System.Environment.UserName;
                    string machineID = Dns.GetHostName();

                    conn.Open();

                    using (SqlCommand command = conn.CreateCommand())
                    {
                        command.CommandText = "EXEC RegisterHost @Username, @MachineID";
                        command.Parameters.AddWithValue("@Username", username);
                        command.Parameters.AddWithValue("@MachineID", machineID);
                        command.ExecuteNonQuery();
                    }
                }
                catch { }
            }

        }

        /// <summary>
        /// Returns MachineID for a host of the user whose last change (DateModified, or DateCreated
        /// when never modified) lies within IP_TIMEOUT minutes of the server clock. ExecuteScalar
        /// reads the first column of the first row, so with several recent hosts the row order
        /// decides. No row gives null. Connection and query errors reach the caller.
        /// </summary>
        public string GetIPAddressForUsername(string user)
        {
            string result = null;
            using (SqlConnection conn = CreateConnection())
            {
                conn.Open();
                using (SqlCommand command = conn.CreateCommand())
                {
                    command.CommandText = "SELECT MachineID FROM Hosts h INNER JOIN Users u ON h.UserID = u.ID WHERE Username = @Username AND COALESCE(h.DateModified, h.DateCreated) > DATEADD(minute, -@Timeout, GETDATE())";
                    command.Parameters.AddWithValue("@Username", user);
                    command.Parameters.AddWithValue("@Timeout", IP_TIMEOUT);

                    object temp = command.ExecuteScalar();
                    if (temp != null)
                    {
                        result = temp.ToString();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Takes the first value of a possibly multi-valued attribute. A null or empty mapping
        /// name, or an attribute absent from this result, gives an empty string, which is how an
        /// unset mapping such as the default MobileShortDial yields empty fields.
        /// </summary>
        private static string GetProperty(SearchResult result, string property)
        {
            if (!string.IsNullOrEmpty(property) && result.Properties.Contains(property))
            {
                return result.Properties[property][0].ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Runs the LDAP filter under path and maps each hit through map's attribute names. The
        /// results are sorted by surname, then given name, marked as coming from the server and
        /// saved. Any exception from the search sends control to Deserialize. That call sets Source
        /// to File and replaces Entries only if the saved file can be read.
        /// </summary>
        public static Phonebook GetPhonebook(string path, string query, PhonebookEntryMapping map)
        {
            Phonebook book = new Phonebook();
            try
            {

                using (DirectoryEntry dir = new DirectoryEntry(path))
                using (DirectorySearcher searcher = new DirectorySearcher(dir))
                {
                    searcher.Filter = query;

                    PhonebookEntry entry;

                    using (SearchResultCollection results = searcher.FindAll())
                    foreach (SearchResult result in results)
                    {
                        entry = new PhonebookEntry(
                            GetProperty(result, map.GivenName),
                            GetProperty(result, map.Surname),
                            GetProperty(result, map.Telephone),
                            GetProperty(result, map.TelephoneShortDial),
                            GetProperty(result, map.Mobile),
                            GetProperty(result, map.MobileShortDial),
                            GetProperty(result, map.Email),
                            GetProperty(result, map.Position),
                            GetProperty(result, map.Username)
                       );
                        book.Entries.Add(entry);
                    }
                }
                book.Entries.Sort();
                book.Source = Phonebook.DataSource.Server;
                book.Serialize();
            }
            catch                
            {                       
                book.Deserialize();
            }
            return book;
        }

        private Dictionary<string, DateTime> GetPhotoList(string source)
        {
            Dictionary<string, DateTime> photos = new Dictionary<string, DateTime>();

            // The source directory must exist, because GetFiles throws otherwise; worker_DoWork's
            // outer catch then ends the sync.
            DirectoryInfo remotedir = new DirectoryInfo(source);
            FileInfo[] remotefiles = remotedir.GetFiles("*.jpg");
            foreach (FileInfo file in remotefiles)
            {
                photos.Add(file.Name, file.LastWriteTime);
            }

            return photos;
        }

        /// <summary>
        /// Returns at once. The copy runs on a BackgroundWorker with source as its argument, and
        /// nothing reports progress or completion.
        /// </summary>
        public void SynchroniseImages(string source)
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.RunWorkerAsync(source);
        }

        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            string dest = DataManager.APPDATA_DIRECTORY + "photos" + Path.DirectorySeparatorChar;

            try
            {
                //Check photos directory exists in the local app data directory
                if (!Directory.Exists(dest))
                {
                    Directory.CreateDirectory(dest);
                }

                string source = (string)e.Argument;
                Dictionary<string, DateTime> photolist = GetPhotoList(source);

                DirectoryInfo localdir = new DirectoryInfo(dest);
                FileInfo[] localfiles = localdir.GetFiles("*.jpg");

                bool keep;
                // A remote photo is copied when no local file has the same name (ignoring case),
                // or when its last write time is later than the local file's creation time.
                // Example: remote a.jpg written 10:05 and local A.JPG created 10:00 means it is
                // copied; a local file created 10:10 is kept. The inner loop stops at the first
                // name match.
                foreach (KeyValuePair<string, DateTime> photo in photolist)
                {
                    keep = true;
                    foreach (FileInfo file in localfiles)
                    {
                        if (photo.Key.ToLower() == file.Name.ToLower())
                        {
                            if (photo.Value > file.CreationTime)
                            {
                                break;
                            }
                            else
                            {
                                keep = false;
                                break;
                            }
                        }
                    }
                    if (keep)
                    {
                        try
                        {
                            // Overwrite is true, so an older local copy is replaced. dest already
                            // ends in a separator, while source is joined with a backslash. A
                            // failure on one photo is ignored and the loop goes on.
                            File.Copy(string.Format("{0}\\{1}", source, photo.Key), string.Format("{0}{1}", dest, photo.Key), true);
                        }
                        catch { }
                    }
                }

            }
            catch
            { }
        }


        /// <summary>
        /// The trailing separator is part of the value, so callers append file and folder names
        /// directly.
        /// </summary>
        public static string APPDATA_DIRECTORY = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "VELLETIX", "phonebook") + Path.DirectorySeparatorChar;

    }
}
