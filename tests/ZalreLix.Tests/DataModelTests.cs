/*
 * Unit tests for the data model: phone number tidying, sorting of entries, search across fields
 * and the cache file round trip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using ZalreLix.DataModel;

namespace ZalreLix.Tests
{
    public class DataModelTests
    {
        /// <summary>
        /// Builds an entry with empty short-dial numbers, using the lower-cased given name as both
        /// the username and the start of the email address.
        /// </summary>
        private static PhonebookEntry Entry(string given, string surname, string telephone = "", string mobile = "", string position = "")
        {
            return new PhonebookEntry(given, surname, telephone, "", mobile, "", given.ToLower() + "@zalrelix.test", position, given.ToLower());
        }

        [Fact]
        public void NumbersAreTidiedOnlyAtTheirKnownLengths()
        {
            // Eight digits stay as they are, ten digits starting 02 gain brackets around the area
            // code, and a number with a country prefix is left alone.
            Assert.Equal("1234 5678", Entry("A", "B", "1234 5678").Telephone);
            Assert.Equal("(02) 1234 5678", Entry("A", "B", "0212345678").Telephone);
            Assert.Equal("+61 2 5555 0101", Entry("A", "B", "+61 2 5555 0101").Telephone);
            // A ten-digit mobile is regrouped 4-3-3 whatever its spacing, while an eight-digit one
            // keeps its form.
            Assert.Equal("0412 345 678", Entry("A", "B", "", "04 1234 5678").Mobile);
            Assert.Equal("12345678", Entry("A", "B", "", "12345678").Mobile);
        }

        [Fact]
        public void EntriesSortBySurnameThenGivenName()
        {
            List<PhonebookEntry> entries = new List<PhonebookEntry> { Entry("Zoe", "Adams"), Entry("Bob", "Smith"), Entry("Amy", "Smith"), Entry("Al", "Brown") };
            // Adams, then Brown, then the two Smiths ordered by given name, Amy before Bob.
            entries.Sort();
            Assert.Equal(new[] { "Zoe Adams", "Al Brown", "Amy Smith", "Bob Smith" }, entries.Select(e => e.Fullname));
        }

        [Fact]
        public void FindEntriesNeedsEveryTermAndNarrowsOnlyWhenThePatternGrows()
        {
            Phonebook book = new Phonebook();
            book.Entries.AddRange(new[] { Entry("Jane", "Smith", "12345678", "", "Accountant"), Entry("John", "Smith", "87654321", "", "Engineer"), Entry("Amy", "Jones", "", "", "Engineer") });

            // Every space-separated term must match: only John is both a Smith and an engineer,
            // and 1234 appears only in Jane's telephone.
            Assert.Equal(new[] { "John Smith" }, book.FindEntries("smith engineer").Select(e => e.Fullname));
            Assert.Equal(new[] { "Jane Smith" }, book.FindEntries("1234").Select(e => e.Fullname));

            Assert.Equal(2, book.FindEntries("eng").Count);
            // Ed English is added after the first search; the shorter pattern en must still find
            // him, so a pattern that does not extend the last one searches the whole list again.
            book.Entries.Add(Entry("Ed", "English"));
            Assert.Equal(2, book.FindEntries("engi").Count);
            Assert.Contains(book.FindEntries("en"), e => e.Surname == "English");
        }

        [Fact]
        public void TheCacheKeepsEveryFieldAndNullApartFromEmpty()
        {
            Directory.CreateDirectory(DataManager.APPDATA_DIRECTORY);
            PhonebookEntry entry = new PhonebookEntry("Jane", "Smith", "12345678", "4102", "0498765432", "", "jane@zalrelix.test", "Accountant", "jsmith");
            // A null position must come back as null, while the empty mobile short dial must stay
            // empty.
            entry.Position = null;
            Phonebook book = new Phonebook();
            book.Entries.Add(entry);
            book.Serialize();

            Phonebook read = new Phonebook();
            read.Deserialize();
            PhonebookEntry e = read.Entries.Single();
            Assert.Equal(new[] { "Jane", "Smith", "1234 5678", "4102", "0498 765 432", "", "jane@zalrelix.test", null, "jsmith" },
                new[] { e.GivenName, e.Surname, e.Telephone, e.TelephoneShortDial, e.Mobile, e.MobileShortDial, e.Email, e.Position, e.Username });
            Assert.Equal(Phonebook.DataSource.File, read.Source);
        }
    }
}
