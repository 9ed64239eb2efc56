/*
 * Exercises the running site over HTTP the way its pages do, covering login, password change, page
 * markup and a full contact round trip. Every service call goes through Post, which serializes the
 * body, unwraps the result and fails the test on a non-success status. xUnit builds a new instance
 * per test, so each test starts with its own client and an empty cookie jar. A test that needs a
 * session must log in first, and the cookie then carries through its later calls.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Web.Script.Serialization;
using Xunit;

namespace APPBASE.Tests
{
    // Calls the site that "./run.sh test" starts, as the pages call it from the browser: JSON
    // POSTs to the .asmx that keep the session cookie, and GETs of the pages.
    public class SiteTests
    {
        private const string Site = "http://127.0.0.1:8080/";
        /// <summary>
        /// The cookie container keeps the session cookie that the login call sets across later
        /// requests.
        /// </summary>
        private readonly HttpClient voClient = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
        private readonly JavaScriptSerializer voJson = new JavaScriptSerializer();

        private object Post(string psPath, object poBody)
        {
            var loContent = new StringContent(voJson.Serialize(poBody), Encoding.UTF8, "application/json");
            HttpResponseMessage loResponse = voClient.PostAsync(Site + psPath, loContent).Result;
            string lsText = loResponse.Content.ReadAsStringAsync().Result;
            // The response body is passed as the failure message, so a server error shows in the
            // test output.
            Assert.True(loResponse.IsSuccessStatusCode, lsText);
            // ASP.NET script services wrap the return value in a "d" property, so this returns the
            // bare value: a dictionary for objects, a string for "Y" results, or an object array
            // for lists.
            return ((Dictionary<string, object>)voJson.DeserializeObject(lsText))["d"];
        }

        private Dictionary<string, object> Login(string psUSR_ID, string psUSR_PSWD)
        {
            // The property name voFormData must match the web method's parameter name, because the
            // JSON body is bound to parameters by name.
            return (Dictionary<string, object>)Post("frmLogin1.asmx/isValidLogin", new { voFormData = new { USR_ID = psUSR_ID, USR_PSWD = psUSR_PSWD } });
        }

        private Dictionary<string, object> ChangePassword(string psUSR_ID, string psOld, string psNew1, string psNew2)
        {
            return (Dictionary<string, object>)Post("frmLogin1.asmx/ChangePassword",
                new { voFormData = new { USR_ID = psUSR_ID, USR_PSWD_OLD = psOld, USR_PSWD_NEW1 = psNew1, USR_PSWD_NEW2 = psNew2 } });
        }

        private Dictionary<string, object> Contact(string psMethod, object poBody)
        {
            return (Dictionary<string, object>)Post("frmHCISNewContact.asmx/" + psMethod, poBody);
        }

        private object[] Search(string psKeyword)
        {
            return (object[])Post("frmHCISNewContact.asmx/doSearchData", new { psKeyword = psKeyword });
        }

        [Fact]
        public void Login_RightPasswordGoesToMain_WrongPasswordUnknownOrEmptyIdFail()
        {
            var loRight = Login("ADMIN", "admin123");
            Assert.Equal("Y", loRight["IS_VALID"]);
            Assert.Equal("/frmMain.aspx", loRight["RSLT_URL"]);

            // An unknown id, a wrong password and empty fields all get the same code and message,
            // so the response does not say which part was wrong.
            foreach (var loWrong in new[] { Login("admin", "wrong"), Login("nobody", "admin123"), Login("", "") })
            {
                Assert.Equal("N", loWrong["IS_VALID"]);
                Assert.Equal("3001", loWrong["RSLT_NO"]);
                Assert.Equal("Login failed: wrong user id or password.", loWrong["RSLT_MSG"]);
            }
        }

        [Fact]
        public void ChangePassword_ReplacesThePassword_OrListsEveryReason()
        {
            // The finally block undoes the change, so the tests that log in with the original
            // password still pass even if an assertion here fails.
            Assert.Equal("Y", ChangePassword("admin", "admin123", "next456", "next456")["IS_VALID"]);
            try
            {
                Assert.Equal("Y", Login("admin", "next456")["IS_VALID"]);
                Assert.Equal("N", Login("admin", "admin123")["IS_VALID"]);

                // Every failed check is listed, numbered and joined with <BR>. Because the new
                // passwords match in the unknown-user case, that case gives only two reasons.
                Assert.Equal("1. The old password is not valid.<BR>2. The new passwords are not the same.",
                    ChangePassword("admin", "admin123", "a", "b")["RSLT_MSG"]);
                Assert.Equal("1. The user id is not valid.<BR>2. The old password is not valid.",
                    ChangePassword("nobody", "next456", "a", "a")["RSLT_MSG"]);
            }
            finally
            {
                ChangePassword("admin", "next456", "admin123", "admin123");
            }
            Assert.Equal("Y", Login("admin", "admin123")["IS_VALID"]);
        }

        [Fact]
        public void GetURLMain_IsTheMainPage()
        {
            Assert.Equal("/frmMain.aspx", Post("frmLogin1.asmx/getURLMain", new { }));
        }

        [Fact]
        public void Pages_MainShowsTheMenu_ContactShowsTheFormAndButtons()
        {
            // No login happens in this test, so these pages are fetched without a session.
            string lsMain = voClient.GetStringAsync(Site + "frmMain.aspx").Result;
            Assert.Contains("href=\"frmHCISNewContactCLNT.aspx\"", lsMain);

            string lsContact = voClient.GetStringAsync(Site + "frmHCISNewContactCLNT.aspx").Result;
            foreach (string lsId in new[] { "fldRUID", "fldRES_NM", "fldNOTES", "btnNew", "btnSave", "btnDelete", "btnFind" })
            {
                Assert.Contains("id=\"" + lsId + "\"", lsContact);
            }
        }

        [Fact]
        public void Contact_ValidateAddFindLoadUpdateDelete()
        {
            // Logging in first gives this client a session, and the loaded record later shows
            // "admin" as its audit user.
            Login("admin", "admin123");
            // The first 8 of the Guid's 32 hex digits make the name unique, which the
            // single-result search below relies on.
            string lsName = "Web Contact " + System.Guid.NewGuid().ToString("N").Substring(0, 8);
            var loForm = new Dictionary<string, object> { { "fldRES_NM", lsName }, { "fldPHN1", "555-0100" }, { "fldADTRL_PRG", "test" } };
            Assert.Equal("Y", Post("frmHCISNewContact.asmx/isValidData", new { voFormData = loForm }));

            var loAdded = Contact("doInsertData", new { voFormData = loForm });
            Assert.Equal("Y", loAdded["IS_VALID"]);
            Assert.Equal("The record was added.", loAdded["RSLT_MSG"]);

            // Dropping "Web " and lowercasing checks a partial, case-insensitive match.
            object[] laFound = Search(lsName.Substring(4).ToLower());
            Assert.Single(laFound);
            string lsRUID = (string)((Dictionary<string, object>)laFound[0])["RUID"];

            var loLoaded = Contact("doPopDataByRUID", new { psRUID = lsRUID });
            Assert.Equal(lsName, loLoaded["fldRES_NM"]);
            Assert.Equal(lsRUID, loLoaded["fldRES_ID"]);
            Assert.Equal("admin", loLoaded["fldADTRL_USR"]);

            // The loaded dictionary already uses the form's field ids, so it is edited and sent
            // back whole as the update's form data.
            loLoaded["fldPHN1"] = "555-0199";
            var loUpdated = Contact("doUpdateData", new { voFormData = loLoaded });
            Assert.Equal("The record was updated.", loUpdated["RSLT_MSG"]);
            Assert.Equal("555-0199", Contact("doPopDataByRUID", new { psRUID = lsRUID })["fldPHN1"]);

            var loDeleted = Contact("doDeleteData", new { voFormData = loLoaded });
            Assert.Equal("The record was deleted.", loDeleted["RSLT_MSG"]);
            Assert.Empty(Search(lsName));

            // After the delete, loading, updating and deleting the same record all report IS_VALID
            // "N".
            var loGone = Contact("doPopDataByRUID", new { psRUID = lsRUID });
            Assert.Equal("N", loGone["IS_VALID"]);
            Assert.Equal("No record was found.", loGone["RSLT_MSG"]);
            Assert.Equal("N", Contact("doUpdateData", new { voFormData = loLoaded })["IS_VALID"]);
            Assert.Equal("N", Contact("doDeleteData", new { voFormData = loLoaded })["IS_VALID"]);
        }
    }
}
