/*
 * Checks two helpers that need neither the database nor the site: the input filter, and the
 * connection-string builder and parser.
 */
using APPBASE.Helper;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace APPBASE.Tests
{
    public class RuleTests
    {
        [Fact]
        public void IsValidString_AcceptsUpTo40WordCharactersAndBlank_RejectsLongerOrSpaced()
        {
            // Word characters up to 40 long pass, and so do blank and a single space; a 41st
            // character, an embedded space or a semicolon fails.
            Assert.Equal("Y", clsSecurity.isValidString("admin_01"));
            Assert.Equal("Y", clsSecurity.isValidString(new string('a', 40)));
            Assert.Equal("Y", clsSecurity.isValidString(""));
            Assert.Equal("Y", clsSecurity.isValidString(" "));
            Assert.Equal("N", clsSecurity.isValidString(new string('a', 41)));
            Assert.Equal("N", clsSecurity.isValidString("ad min"));
            Assert.Equal("N", clsSecurity.isValidString("admin;--"));
        }

        [Fact]
        public void ConnectionString_IsBuiltFromFourValuesAndSplitBackIntoThem()
        {
            var loDB = new clsDBMSSQL();
            loDB.initConn("127.0.0.1,14330", "APPBASE", "appbase", "secret");
            Assert.Equal("Data Source=127.0.0.1,14330;Initial Catalog=APPBASE;User Id=appbase;Password=secret;", loDB.DBStrConn);
            Assert.Equal("Data Source=127.0.0.1,14330;Initial Catalog=APPBASE;User Id=appbase;Password=secret;", loDB.DBConn.ConnectionString);

            var loSplit = new clsDBMSSQL();
            // Parsing the built string back into a fresh object must recover the same four values.
            loSplit.splitStrConn(loDB.DBStrConn);
            Assert.Equal("127.0.0.1,14330", loSplit.DBServer);
            Assert.Equal("APPBASE", loSplit.DBName);
            Assert.Equal("appbase", loSplit.DBUser);
            Assert.Equal("secret", loSplit.DBPassword);
        }
    }
}
