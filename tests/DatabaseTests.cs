/*
 * Drives the model layer straight against the database, with no web layer in between. The CRUD
 * test is one ordered sequence on a single record. It creates the record through one HCISResCRUD
 * object, reloads and searches it through separate query objects, then updates and deletes it
 * through the same CRUD object, so each later assertion depends on the earlier steps.
 */
using System;
using APPBASE.Model;
using Xunit;

namespace APPBASE.Tests
{
    // Runs the first commit's model classes in-process against the SQL Server stand-in that
    // "./run.sh test" starts.
    public class DatabaseTests
    {
        [Fact]
        public void GetRUID_GivesAPrefixedFreshIdFromTheDatabase()
        {
            // Two calls in a row must differ, so each call draws a fresh ID.
            string lsFirst = modHelper.getRUID();
            string lsSecond = modHelper.getRUID();
            Assert.StartsWith("RUID-", lsFirst);
            Assert.NotEqual(lsFirst, lsSecond);
        }

        [Fact]
        public void GetRSEQNO_CountsUp_AndIsMinusOneWithoutAProcedure()
        {
            // Two calls on the same table must rise, and an unknown table name gives -1 instead of
            // throwing.
            int lnFirst = modHelper.getRSEQNO("HCIS01RESOURCE");
            Assert.True(lnFirst > 0);
            Assert.True(modHelper.getRSEQNO("HCIS01RESOURCE") > lnFirst);
            Assert.Equal(-1, modHelper.getRSEQNO("NO_SUCH_TABLE"));
        }

        [Fact]
        public void Contact_NewLoadSearchExistUpdateDelete()
        {
            string lsRUID = modHelper.getRUID();
            // Skips the five-character "RUID-" prefix and takes the next 8 characters, so the name
            // is unique per run; a RUID shorter than 13 characters would throw here.
            string lsName = "Round " + lsRUID.Substring(5, 8);
            var loNew = new modHCISRes.HCISResCRUD();
            loNew.TBLData[0].RUID = lsRUID;
            loNew.TBLData[0].RES_ID = lsRUID;
            loNew.TBLData[0].RSEQNO = modHelper.getRSEQNO("HCIS01RESOURCE");
            loNew.TBLData[0].RES_NM = lsName;
            // A fixed timestamp lets the reload below be compared with exact equality.
            loNew.TBLData[0].ADTRL_DT = new DateTime(2026, 3, 4, 5, 6, 7);
            loNew.doCRUDNew();
            Assert.Equal("Y", loNew.TBLData[0].IS_VALID);

            var loDS = new modHCISRes.HCISResDS(lsRUID);
            Assert.Single(loDS.TBLData);
            Assert.Equal(lsName, loDS.TBLData[0].RES_NM);
            Assert.Equal(loNew.TBLData[0].RSEQNO, loDS.TBLData[0].RSEQNO);
            Assert.Equal(new DateTime(2026, 3, 4, 5, 6, 7), loDS.TBLData[0].ADTRL_DT);
            // NOTES was never set, so it comes back as null.
            Assert.Null(loDS.TBLData[0].NOTES);

            // Dropping the first two characters and lowercasing checks that the search matches
            // part of the name regardless of case.
            var loFound = new modHCISRes.HCISResSearchDS(lsName.Substring(2).ToLower());
            Assert.Contains(loFound.TBLData, r => r.RUID == lsRUID);
            Assert.Equal("Y", loNew.IsCRUDExistByID(lsRUID));
            Assert.Equal("N", loNew.IsCRUDExistByID("RUID-none"));

            loNew.TBLData[0].NOTES = "changed";
            loNew.doCRUDUpd();
            Assert.Equal("The record was updated.", loNew.TBLData[0].RSLT_MSG);
            Assert.Equal("changed", new modHCISRes.HCISResDS(lsRUID).TBLData[0].NOTES);

            loNew.doCRUDDel();
            Assert.Equal("The record was deleted.", loNew.TBLData[0].RSLT_MSG);
            Assert.Empty(new modHCISRes.HCISResDS(lsRUID).TBLData);

            // A second delete of the same RUID fails and names that RUID in its message.
            loNew.doCRUDDel();
            Assert.Equal("N", loNew.TBLData[0].IS_VALID);
            Assert.Contains(lsRUID, loNew.TBLData[0].RSLT_MSG);
        }

        [Fact]
        public void LoginInfo_FindsTheSeedUserWhateverTheCase()
        {
            // The stored id comes back lowercase whatever case was asked for.
            var loLogin = new modAccessControl.LoginInfo("AdMiN");
            Assert.Single(loLogin.TBLData);
            Assert.Equal("admin", loLogin.TBLData[0].USR_ID);
            Assert.Empty(new modAccessControl.LoginInfo("nobody").TBLData);
        }
    }
}
