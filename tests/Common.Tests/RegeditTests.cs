/*
 * Tests Regedit, a wrapper that stores typed values under a registry path, on a fresh per-test key
 * that RegistryTestBase deletes afterwards. Values are written and read in three ways: with no
 * Open call, between Open and Close, or through sessions from the IRegedit interface. KeyExists
 * throws unless the key is open, and a session keeps it open only until the session is disposed.
 */
using System;
using Xunit;

namespace Common.Tests
{
    public class RegeditTests : RegistryTestBase
    {
        /// <summary>
        /// Writes one value of each supported type, including a long of 2^40 = 1099511627776, which
        /// does not fit in 32 bits, so a cut to int would show.
        /// </summary>
        private static void WriteAll(Regedit regedit)
        {
            regedit.SetValue("int", 42);
            regedit.SetValue("long", 1L << 40);
            regedit.SetValue("string", "text");
            regedit.SetValue("bool", true);
            regedit.SetValue("double", 2.5);
            regedit.SetValue("bytes", new byte[] { 1, 2, 3 });
        }

        /// <summary>
        /// Each default has the same type as the stored value, which picks the typed GetValue
        /// overload; the defaults differ from the written values, so a failed read fails the
        /// assertion.
        /// </summary>
        private static void AssertAll(Regedit regedit)
        {
            Assert.Equal(42, regedit.GetValue("int", 0));
            Assert.Equal(1L << 40, regedit.GetValue("long", 0L));
            Assert.Equal("text", regedit.GetValue("string", ""));
            Assert.True(regedit.GetValue("bool", false));
            Assert.Equal(2.5, regedit.GetValue("double", 0.0));
            Assert.Equal(new byte[] { 1, 2, 3 }, regedit.GetValue("bytes", new byte[0]));
        }

        [Fact]
        public void TypedValuesRoundTripWithoutOpen()
        {
            var regedit = new Regedit(RegistryPath);
            WriteAll(regedit);
            // A second instance on the same path reads the values back, so they reached the
            // registry and did not just stay in the first object.
            AssertAll(new Regedit(RegistryPath));
            // A name never written returns the default passed in, 7.
            Assert.Equal(7, regedit.GetValue("absent", 7));
        }

        [Fact]
        public void TypedValuesRoundTripThroughOpenAndClose()
        {
            var regedit = new Regedit(RegistryPath);
            // The key is opened with true for the writes and with false for the reads, and the
            // values survive the Close in between.
            regedit.Open(true);
            WriteAll(regedit);
            regedit.Close();
            regedit.Open(false);
            AssertAll(regedit);
            regedit.Close();
        }

        [Fact]
        public void SessionsWriteAndReadBackUntilDisposed()
        {
            IRegedit regedit = new Regedit(Hive.HKCU, RegistryPath);
            using (var session = regedit.OpenSession())
                session.SetValue("long", 5L);
            using (var session = regedit.OpenReadonlySession())
            {
                Assert.True(session.KeyExists("long"));
                Assert.Equal(5L, session.GetValue("long", -1L));
            }
            // Once both sessions are disposed, the instance itself is not open, so KeyExists
            // throws.
            Assert.Throws<InvalidOperationException>(() => regedit.KeyExists("long"));
        }

        [Fact]
        public void KeyExistsNeedsOpenAndFollowsDeleteValue()
        {
            var regedit = new Regedit(RegistryPath);
            // SetValue works without Open but KeyExists does not; a value holding an empty string
            // still counts as existing.
            regedit.SetValue("name", "");
            Assert.Throws<InvalidOperationException>(() => regedit.KeyExists("name"));

            regedit.Open(false);
            Assert.True(regedit.KeyExists("name"));
            // DeleteValue removes the named value, so KeyExists turns false while the key is still
            // open.
            regedit.DeleteValue("name");
            Assert.False(regedit.KeyExists("name"));
            regedit.Close();
        }

        [Fact]
        public void SessionOnAnAbsentLocalMachineKeyGivesDefaults()
        {
            // The test path does not exist under HKLM, so the session's SetValue has no effect and
            // GetValue returns the default -1, with nothing thrown inside the using block.
            using (var session = new Regedit(Hive.HKLM, RegistryPath).OpenSession())
            {
                session.SetValue("long", 5L);
                Assert.Equal(-1L, session.GetValue("long", -1L));
            }
        }

        [Fact]
        public void SpecialFoldersFallBackToDefaults()
        {
            // A folder that does not exist yields the default path passed in, unchanged; the
            // sample-music property gives the drive root here.
            Assert.Equal("/no/such/videos", Regedit.SpecialFolder_MyVideos("/no/such/videos"));
            Assert.Equal(@"C:\", Regedit.SpecialFolder_SampleMusic);
        }

        [Fact]
        public void ApplicationThatIsNotInstalledIsNotFound()
        {
            // A fresh GUID in the name makes sure no installed application can match.
            Assert.False(Regedit.IsApplicationInstalled("No such application " + Guid.NewGuid()));
        }
    }
}
