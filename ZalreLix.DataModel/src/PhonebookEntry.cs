/*
 * Represents one phonebook contact whose setters raise PropertyChanged, ordered by surname then
 * given name for List.Sort. Every constructor goes through init, which also reformats telephone
 * and mobile numbers. The setters on their own store values unchanged.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ZalreLix.DataModel
{
    [Serializable]
    public class PhonebookEntry: INotifyPropertyChanged, IComparable
    {
        private string _givenName;
        private string _surname;
        private string _telephone;
        private string _telephoneShort;
        private string _mobile;
        private string _mobileShort;
        private string _email;
        private string _accName;
        private string _position;

        public string GivenName
        {
            get { return _givenName; }
            set
            {
                _givenName = value;
                OnPropertyChanged("GivenName");
            }
        }

        public string Surname
        {
            get { return _surname; }
            set
            {
                _surname = value;
                OnPropertyChanged("Surname");
            }
        }

        /// <summary>
        /// Built on each read, and no PropertyChanged is raised for it when GivenName or Surname
        /// change.
        /// </summary>
        public string Fullname
        {
            get { return _givenName + " " + _surname; }
        }

        public string Telephone
        {
            get { return _telephone; }
            set
            {
                _telephone = value;
                OnPropertyChanged("Telephone");
            }
        }

        public string TelephoneShortDial
        {
            get { return _telephoneShort; }
            set
            {
                _telephoneShort = value;
                OnPropertyChanged("TelephoneShortDial");
            }
        }

        public string Mobile
        {
            get { return _mobile; }
            set
            {
                _mobile = value;
                OnPropertyChanged("Mobile");
            }
        }

        public string MobileShortDial
        {
            get { return _mobileShort; }

            set
            {
                _mobileShort = value;
                OnPropertyChanged("MobileShortDial");
            }
        }

        public string Email
        {
            get { return _email; }
            set
            {
                _email = value;
                OnPropertyChanged("Email");
            }
        }

        public string Username
        {
            get { return _accName; }
            set
            {
                _accName = value;
                OnPropertyChanged("Username");
            }
        }

        public string Position
        {
            get { return _position; }
            set
            {
                _position = value;
                OnPropertyChanged("Position");
            }
        }

        public PhonebookEntry(string given, string surname, string telephone, string tShortDial, string mobile, string mShortDial, string email, string position)
        {
            init(given, surname, telephone, tShortDial, mobile, mShortDial, email, position, string.Empty);
        }

        /// <summary>
        /// Given name, both short dials and username become empty strings. Deserialize uses this
        /// form, then overwrites every field through the setters.
        /// </summary>
        public PhonebookEntry(string surname, string telephone, string mobile, string email, string position)
        {
            
            init(string.Empty, surname, telephone, string.Empty, mobile, string.Empty, email, position, string.Empty);
        }

        public PhonebookEntry(string given, string surname, string telephone, string tShortDial, string mobile, string mShortDial, string email, string position, string username)
        {
            init(given, surname, telephone, tShortDial, mobile, mShortDial, email, position, username);
        }

        /// <summary>
        /// telephone and mobile must not be null, since their spaces are removed first. Events
        /// raised here reach no subscriber, because none can be attached before the constructor
        /// returns.
        /// </summary>
        private void init(string given, string surname, string telephone, string tsd, string mobile, string msd, string email, string position, string username)
        {
            GivenName = given;
            Surname = surname;
            Email = email;
            Position = position;
            Username = username;

            TelephoneShortDial = tsd;
            // Spaces are stripped before counting. Eight characters become two groups of four, so
            // "12345678" gives "1234 5678". Ten characters become area, four and four, so
            // "0212345678" gives "(02) 1234 5678". Any other length keeps the original string,
            // spaces included.
            string t = telephone.Replace(" ", "");
            if (t.Length == 8)
            {
                //Clean style            
                Telephone = string.Format("{0} {1}",
                t.Substring(0, 4),
                t.Substring(4, 4));
            }
            else if (t.Length == 10)
            {
                Telephone = string.Format("({0}) {1} {2}",
                t.Substring(0, 2),
                t.Substring(2, 4),
                t.Substring(6, 4));
            }
            else
            {
                this.Telephone = telephone;
            }

            MobileShortDial = msd;
            // Ten characters after removing spaces become groups of four, three and three, so
            // "0412345678" gives "0412 345 678". Other lengths keep the input as given.
            string m = mobile.Replace(" ", "");
            if (m.Length == 10)
            {
                //Clean style            
                Mobile = string.Format("{0} {1} {2}",
                m.Substring(0, 4),
                m.Substring(4, 3),
                m.Substring(7, 3));
            }
            else
            {
                Mobile = mobile;
            }
        }

        public override string ToString()
        {
            // For example, "John Smith (1234 5678)".
            return Fullname + " (" + Telephone + ")";
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Orders by surname, then by given name when surnames compare equal, using
        /// culture-sensitive string.CompareTo. Any object that is not a PhonebookEntry, null
        /// included, gets -1, so this entry sorts before it.
        /// </summary>
        public int CompareTo(object obj)
        {
            if(obj is PhonebookEntry)
            {
                int compSurname = this.Surname.CompareTo(((PhonebookEntry)obj).Surname);
                if (compSurname == 0)
                {
                    return this.GivenName.CompareTo(((PhonebookEntry)obj).GivenName);
                }
                return compSurname;
            }
            return -1;
        }
    }
}
