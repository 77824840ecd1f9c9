/*
 * Checks that a licence is valid only while its fields match the serial set by Reset, and that a
 * serial generated from other text is rejected.
 */
using System;
using Licensing;
using Licensing.Services;
using Xunit;

namespace ZalreLix.Tests
{
    public class LicensingTests
    {
        [Fact]
        public void ALicenceChangedAfterResetIsNoLongerValid()
        {
            CALLicense license = new CALLicense { Name = "Test Company", CALTotal = 50, Expiry = new DateTime(2030, 1, 1) };
            license.Reset();
            Assert.True(license.IsValid());

            license.CALTotal = 500;
            Assert.False(license.IsValid());
            // Restoring the old total makes the licence valid again, so validity follows the
            // current field values.
            license.CALTotal = 50;
            Assert.True(license.IsValid());
            license.Expiry = new DateTime(2040, 1, 1);
            Assert.False(license.IsValid());
        }

        [Fact]
        public void AMadeUpSerialIsNotValid()
        {
            CALLicense license = new CALLicense { Name = "Test Company", CALTotal = 50, Serial = Cryptography.GenerateSerial("made up", null) };
            Assert.False(license.IsValid());
        }
    }
}
