/*
 * Holds the phonebook entries, saves them to and loads them from a binary file in the application
 * data folder, and searches them by free text. Serialize and Deserialize share one field order: a
 * count, then nine strings per entry, each written as a presence flag followed by the string when
 * present. FindEntries keeps the last pattern and its results, so a longer query containing the
 * previous one searches only the earlier matches.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System;

namespace ZalreLix.DataModel
{
    public class Phonebook
    {
        /// <summary>
        /// GetPhonebook sets Server after a search and Deserialize sets File; a new book holds
        /// None.
        /// </summary>
        public enum DataSource {None, Server, File};
        
        private List<PhonebookEntry> _book;
        private List<PhonebookEntry> _prevSampleSpace;
        private string _prevPattern;
        private DataSource _source;
        
        public List<PhonebookEntry> Entries { get { return _book; } set { _book = value; } }
        public DataSource Source { get { return _source; } set { _source = value; } }

        public Phonebook()
        {
            _book = new List<PhonebookEntry>();
        }

        /// <summary>
        /// FileMode.Create truncates any older file. A write failure only reaches the console, so
        /// callers cannot tell whether the cache was written.
        /// </summary>
        public void Serialize()
        {
            try
            {
                List<PhonebookEntry> entries = _book ?? new List<PhonebookEntry>();
                Directory.CreateDirectory(DataManager.APPDATA_DIRECTORY);
                using (BinaryWriter writer = new BinaryWriter(new FileStream(DataManager.APPDATA_DIRECTORY + "phonebook.dat", FileMode.Create)))
                {
                    writer.Write(entries.Count);
                    foreach (PhonebookEntry entry in entries)
                    {
                        WriteString(writer, entry.GivenName);
                        WriteString(writer, entry.Surname);
                        WriteString(writer, entry.Telephone);
                        WriteString(writer, entry.TelephoneShortDial);
                        WriteString(writer, entry.Mobile);
                        WriteString(writer, entry.MobileShortDial);
                        WriteString(writer, entry.Email);
                        WriteString(writer, entry.Position);
                        WriteString(writer, entry.Username);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Source becomes File even when reading fails. Entries is replaced only after every entry
        /// is read, so a missing or truncated file leaves the current list in place.
        /// </summary>
        public void Deserialize()
        {
            Source = DataSource.File;
            
            try
            {
                using (BinaryReader reader = new BinaryReader(new FileStream(DataManager.APPDATA_DIRECTORY + "phonebook.dat", FileMode.Open)))
                {
                    int count = reader.ReadInt32();
                    List<PhonebookEntry> entries = new List<PhonebookEntry>();
                    for (int i = 0; i < count; i++)
                    {
                        // The five-argument constructor needs non-null phone strings. The setters
                        // below then store the saved values unchanged, without the phone
                        // formatting the constructor applies.
                        PhonebookEntry entry = new PhonebookEntry(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                        entry.GivenName = ReadString(reader);
                        entry.Surname = ReadString(reader);
                        entry.Telephone = ReadString(reader);
                        entry.TelephoneShortDial = ReadString(reader);
                        entry.Mobile = ReadString(reader);
                        entry.MobileShortDial = ReadString(reader);
                        entry.Email = ReadString(reader);
                        entry.Position = ReadString(reader);
                        entry.Username = ReadString(reader);
                        entries.Add(entry);
                    }
                    _book = entries;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// The leading bool lets null round-trip as null instead of turning into an empty string.
        /// </summary>
        private static void WriteString(BinaryWriter writer, string value)
        {
            writer.Write(value != null);
            if (value != null)
            {
                writer.Write(value);
            }
        }

        private static string ReadString(BinaryReader reader)
        {
            return reader.ReadBoolean() ? reader.ReadString() : null;
        }

        /// <summary>
        /// Each space-separated term must appear in at least one of email, surname, given name,
        /// position or telephone, and every term must match. Terms are lowercased, as are surname,
        /// given name and position, while email and telephone are compared as stored. Example: "smi
        /// jo" matches Surname "Smith" with GivenName "John".
        /// </summary>
        public List<PhonebookEntry> FindEntries(string pattern)
        {
            List<PhonebookEntry> space;
            
            // After "jo", the query "jon" contains "jo", so only the previous results are
            // searched; "ja" does not, so the full list is searched again.
            if (_prevPattern != null && pattern.Contains(_prevPattern))
            {
                space = _prevSampleSpace == null ?  new List<PhonebookEntry>() : _prevSampleSpace;
            }
            else
            {
                space = _book;
            }

            string[] arrPattern = pattern.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < arrPattern.Length; i++)
            {
                arrPattern[i] = arrPattern[i].ToLower();
            }

            bool contains = false;
            List<PhonebookEntry> results = new List<PhonebookEntry>();
            foreach (PhonebookEntry entry in space)
            {
                contains = true;
                for (int n = 0; n < arrPattern.Length && contains; n++)
                {
                    if (!entry.Email.Contains(arrPattern[n]) &&
                        !entry.Surname.ToLower().Contains(arrPattern[n]) &&
                        !entry.GivenName.ToLower().Contains(arrPattern[n]) &&
                        !entry.Position.ToLower().Contains(arrPattern[n]) &&
                        !entry.Telephone.Contains(arrPattern[n])
                        )
                    {
                        contains = false;
                    }
                }
                if (contains)
                {
                    results.Add(entry);
                }
            }

            _prevPattern = pattern;
            _prevSampleSpace = results;
            return results;
        }

    }
}
