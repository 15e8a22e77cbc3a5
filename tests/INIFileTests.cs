/*
 * Checks INIFile against a randomly named temporary file: reads that fall back to empty, trimmed
 * and case-insensitive matching, and writes that leave every other line in place.
 */
using System;
using System.IO;
using Xunit;

namespace Autoupdate.Tests {
    public class INIFileTests : IDisposable {
        /// <summary>
        /// xUnit builds one instance per test, so each test gets its own file, which Dispose
        /// deletes.
        /// </summary>
        private string path = Path.Combine (Path.GetTempPath (), Path.GetRandomFileName ());

        public void Dispose () {
            File.Delete (this.path);
        }

        [Fact]
        public void MissingFileSectionOrKeyReadsEmpty () {
            INIFile ini = new INIFile (this.path);
            Assert.Equal ("", ini.Read ("Options", "option_00"));
            File.WriteAllText (this.path, "[Options]\r\n Option_00 = 1 \r\n");
            Assert.Equal ("1", ini.Read ("options", "OPTION_00"));
            Assert.Equal ("", ini.Read ("Client", "option_00"));
            Assert.Equal ("", ini.Read ("Options", "option_06"));
        }

        [Fact]
        public void WriteReplacesInPlaceAndAddsKeysAndSections () {
            File.WriteAllText (this.path, "; top\r\n[Options]\r\noption_00=0\r\noption_06=1\r\n\r\n[Other]\r\noption_00=7\r\n");
            INIFile ini = new INIFile (this.path);
            ini.Write ("Options", "option_00", "1");
            ini.Write ("Options", "option_00", "0");
            ini.Write ("Options", "option_04", "30");
            ini.Write ("Client", "CapPath", "Shots");
            // option_00 is rewritten twice on its own line, option_04 lands before the blank line
            // that ends Options, and Client is appended.
            Assert.Equal (new [] { "; top", "[Options]", "option_00=0", "option_06=1", "option_04=30", "", "[Other]", "option_00=7", "[Client]", "CapPath=Shots" }, File.ReadAllLines (this.path));
            Assert.Equal ("Shots", ini.Read ("Client", "CapPath"));
        }
    }
}
