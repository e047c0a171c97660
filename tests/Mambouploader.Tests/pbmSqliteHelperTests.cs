using System;
using System.Data;
using System.IO;
using System.Linq;
using SmugmugUploader;
using Xunit;

namespace Mambouploader.Tests
{
    public class pbmSqliteHelperTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder and
        /// database.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "mambo-tests-" + Guid.NewGuid().ToString("N"));

        public pbmSqliteHelperTests()
        {
            // a fresh database file, in a folder that does not exist yet
            pbmSqliteHelper.DatabasePath = Path.Combine(folder, "Mambouploader.db");
        }

        public void Dispose()
        {
            // A delete that fails with IOException is ignored, so cleanup never fails a test.
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }

        [Fact]
        public void FirstUse_CreatesTheFileAndItsTables()
        {
            // No table is created beforehand; this first query alone must create the file and all
            // four tables. Internal sqlite_ tables are left out of the list.
            DataTable tables = pbmSqliteHelper.readerQuery("select name from sqlite_master where type='table' and name not like 'sqlite%' order by name");

            Assert.True(File.Exists(pbmSqliteHelper.DatabasePath));
            Assert.Equal(new[] { "folderAndAccountInfo", "subFolderPath", "uploadStatus", "userInfo" }, tables.Rows.Cast<DataRow>().Select(r => r["name"].ToString()));
        }

        [Fact]
        public void FolderFlags_WrittenAsOneAndZero_ReadBackAsTheFirstCommitComparesThem()
        {
            pbmSqliteHelper.insertDeleteUpdateQuery("INSERT INTO folderAndAccountInfo (folderOrAccount, folderOrUserName, folderFullPath, userAccountId, token, token_secret, isPaused, uploadSubFolder, appUserEmail)"
                + " VALUES ('folder','Photos','/home/a/Photos',NULL,'','',0,1,'a@b.com')");
            string where = " from folderAndAccountInfo where folderFullPath='/home/a/Photos'";

            // The 0 and 1 come back as booleans, whose text is "False" and "True", so the text is
            // uppercased before comparing.
            Assert.Equal("FALSE", pbmSqliteHelper.scalarQuery("select isPaused" + where).ToString().ToUpper());
            Assert.Equal("TRUE", pbmSqliteHelper.scalarQuery("select uploadSubFolder" + where).ToString().ToUpper());
            Assert.Equal("FALSE", pbmSqliteHelper.readerQuery("select folderOrUserName,folderFullPath,isPaused,token,token_secret" + where).Rows[0]["isPaused"].ToString().ToUpper());

            // The returned count is the number of rows changed, here the one folder row.
            Assert.Equal(1, pbmSqliteHelper.insertDeleteUpdateQuery("update folderAndAccountInfo set isPaused=1 where folderFullPath='/home/a/Photos'"));
            Assert.Equal("TRUE", pbmSqliteHelper.scalarQuery("select isPaused" + where).ToString().ToUpper());
        }

        [Fact]
        public void WrittenRow_IsReadBack_AndNoMatchingRowGivesNull()
        {
            int inserted = pbmSqliteHelper.insertDeleteUpdateQuery("INSERT INTO userInfo (mac_id, platform,loginEmail,password,autoUploadTime) VALUES ('00AA','Windows','a@b.com','secret1','30')");

            Assert.Equal(1, inserted);
            // The value read back is the same string that was inserted, not one wrapped in another
            // type.
            Assert.Equal("a@b.com", pbmSqliteHelper.scalarQuery("select loginEmail from userInfo"));
            Assert.Equal("30", pbmSqliteHelper.scalarQuery("select autoUploadTime from userInfo where loginEmail='a@b.com'").ToString());
            DataTable users = pbmSqliteHelper.readerQuery("select loginEmail,password from userInfo");
            Assert.Equal("secret1", Assert.Single(users.Rows.Cast<DataRow>())["password"]);

            // With no matching row the result is null, not DBNull, so callers can test it with ==
            // null.
            Assert.Null(pbmSqliteHelper.scalarQuery("select loginEmail from userInfo where loginEmail='nobody@b.com'"));
            // Deleting when nothing matches is not an error and gives 0.
            Assert.Equal(0, pbmSqliteHelper.insertDeleteUpdateQuery("delete from userInfo where loginEmail='nobody@b.com'"));
        }
    }
}
