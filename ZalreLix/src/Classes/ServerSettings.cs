/*
 * Holds directory, SQL and file-path settings as XML-serializable properties, each of which raises
 * PropertyChanged only when its value changes. SettingsManager<ServerSettings> reads an instance
 * from disk and passes it to Update, so the object that PropertyChanged subscribers are attached
 * to stays the same across reloads. The constructor seeds the AD and SQL defaults, and the other
 * string properties start as null.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using ZalreLix.DataModel;

namespace ZalreLix.Classes
{
    public class ServerSettings : INotifyPropertyChanged, IUpdateable<ServerSettings>
    {
        private string _adpath;
        private string _adquery;
        private bool _useSQL;
        private string _sqlServer;
        private string _sqlDatabase;
        private string _photoPath;
        private string _licensePath;
        private string _mappingPath;

        /// <summary>
        /// IsNullable makes XmlSerializer write a null value as an empty element marked xsi:nil
        /// instead of leaving the element out; UseSQL and MappingPath lack this attribute, so a
        /// null MappingPath is simply omitted.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public string ADPath {
            get { return _adpath; }
            set
            {
                // Returning early on an equal value (compared by string content) means assigning
                // the same string twice raises PropertyChanged once.
                if (_adpath == value)
                    return;
                _adpath = value;
                OnPropertyChanged("ADPath");
            }
        }

        [XmlElement(IsNullable = true)]
        public string ADQuery {
            get { return _adquery; }
            set
            {
                if (_adquery == value)
                    return;
                _adquery = value;
                OnPropertyChanged("ADQuery");
            }
        }

        public bool UseSQL {
            get { return _useSQL; }
            set
            {
                if (_useSQL == value)
                    return;
                _useSQL = value;
                OnPropertyChanged("UseSQL");
            }
        }

        [XmlElement(IsNullable = true)]
        public string SQLServerName {
            get { return _sqlServer; }
            set
            {
                if (_sqlServer == value)
                    return;
                _sqlServer = value;
                OnPropertyChanged("SQLServerName");
            }
        }

        [XmlElement(IsNullable = true)]
        public string SQLDatabaseName {
            get { return _sqlDatabase; }
            set
            {
                if (_sqlDatabase == value)
                    return;
                _sqlDatabase = value;
                OnPropertyChanged("SQLDatabaseName");
            }
        }

        [XmlElement(IsNullable = true)]
        public string PhotoPath {
            get { return _photoPath; }
            set
            {
                if (_photoPath == value)
                    return;
                _photoPath = value;
                OnPropertyChanged("PhotoPath");
            }
        }

        [XmlElement(IsNullable = true)]
        public string LicensePath {
            get { return _licensePath; }
            set
            {
                if (_licensePath == value)
                    return;
                _licensePath = value;
                OnPropertyChanged("LicensePath");
            }
        }

        public string MappingPath {
            get { return _mappingPath; }
            set
            {
                if (_mappingPath == value)
                    return;
                _mappingPath = value;
                OnPropertyChanged("MappingPath");
            }
        }

        /// <summary>
        /// XmlSerializer runs this constructor before applying the file's elements, so these
        /// defaults survive for any element the file lacks; events raised here reach nobody because
        /// no handler can be attached yet.
        /// </summary>
        public ServerSettings()
        {
            ADPath = "LDAP://";
            ADQuery = "objectClass=user";
            UseSQL = false;
            SQLDatabaseName = "Phonebook";
        }


        
        #region Implementation of IUpdateable<in ServerSettings>

        /// <summary>
        /// Passes the incoming instance and this one to Updateable.Update; Reload relies on this,
        /// so the Settings object is kept rather than replaced.
        /// </summary>
        public void Update(ServerSettings other)
        {
            Updateable.Update(other, this);
        }

        #endregion

        #region Implementation of INotifyPropretyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot cause a NullReferenceException.
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion      


    }
}
