/*
 * Names, for each PhonebookEntry field, the directory attribute that GetPhonebook reads it from,
 * starting from common Active Directory attribute names. Each setter ignores a value equal to the
 * current one and otherwise raises PropertyChanged. Update copies another mapping's values through
 * those setters, so bound views see only real changes.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

namespace ZalreLix.DataModel
{
    public class PhonebookEntryMapping: INotifyPropertyChanged, IUpdateable<PhonebookEntryMapping>
    {
        private string _given;
        private string _surname;
        private string _telephone;
        private string _telephoneShort;
        private string _mobile;
        private string _mobileShort;
        private string _email;
        private string _username;
        private string _position;

        /// <summary>
        /// With XmlSerializer, a null name is written as an explicit nil element. On reading, that
        /// null then replaces the constructor's default instead of leaving the default in place.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public string GivenName
        {
            get { return _given; }
            set
            {
                // An equal value returns early with no event. string == compares contents, so
                // assigning an equal copy is ignored too.
                if (_given == value)
                {
                    return;
                }

                _given = value;
                OnPropertyChanged("GivenName");
            }
        }

        [XmlElement(IsNullable = true)]
        public string Surname
        {
            get { return _surname; }
            set
            {
                if (_surname == value)
                {
                    return;
                }
                _surname = value;
                OnPropertyChanged("Surname");

            }
        }

        [XmlElement(IsNullable = true)]
        public string Telephone
        {
            get { return _telephone; }
            set
            {
                if (_telephone == value)
                {
                    return;
                }

                _telephone = value;
                OnPropertyChanged("Telephone");

            }
        }

        [XmlElement(IsNullable = true)]
        public string TelephoneShortDial
        {
            get { return _telephoneShort; }
            set
            {
                if (_telephoneShort == value)
                {
                    return;
                }
                _telephoneShort = value;
                OnPropertyChanged("TelephoneShortDial");

            }
        }

        [XmlElement(IsNullable = true)]
        public string Mobile
        {
            get { return _mobile; }
            set
            {
                if (_mobile == value)
                {
                    return;
                }

                _mobile = value;
                OnPropertyChanged("Mobile");

            }
        }

        [XmlElement(IsNullable = true)]
        public string MobileShortDial
        {
            get { return _mobileShort; }
            set
            {
                if (_mobileShort == value)
                {
                    return;
                }
                _mobileShort = value;
                OnPropertyChanged("MobileShortDial");

            }
        }

        [XmlElement(IsNullable = true)]
        public string Email
        {
            get { return _email; }
            set
            {
                if (_email == value)
                {
                    return;
                }
                _email = value;
                OnPropertyChanged("Email");

            }
        }

        [XmlElement(IsNullable = true)]
        public string Username
        {
            get { return _username; }
            set
            {
                if (_username == value)
                {
                    return;
                }
                _username = value;
                OnPropertyChanged("Username");

            }
        }

        [XmlElement(IsNullable = true)]
        public string Position
        {
            get { return _position; }
            set
            {
                if (_position == value)
                {
                    return;
                }

                _position = value;
                OnPropertyChanged("Position");
            }
        }

        /// <summary>
        /// MobileShortDial is left null, so GetProperty returns an empty string for it unless a
        /// mapping supplies a name. Each assignment raises PropertyChanged, but no handler can be
        /// attached yet.
        /// </summary>
        public PhonebookEntryMapping()
        {
            Username = "sAMAccountName";
            GivenName = "givenName";
            Surname = "sn";
            Telephone = "telephoneNumber";
            TelephoneShortDial = "ipPhone";
            Mobile = "mobile";
            Email = "mail";
            Position = "title";
        }

        /// <summary>
        /// Copies every public property of other onto this instance, and a null other leaves it
        /// unchanged. Each property whose value differs raises PropertyChanged.
        /// </summary>
        public void Update(PhonebookEntryMapping other)
        {
            Updateable.Update(other, this);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
