/*
 * Holds the static state shared by the windows and background workers: the signed-in user, the
 * connected SmugMug tokens, the album lists and the run flags. It also holds settings that are
 * read from the app settings when the type loads. The local database members build SQL text for
 * pbmSqliteHelper. The backend members send requests through callBackend and parse the JSON
 * replies with Json.NET. NewAPICall, updateDatabase without a login_email key, and the local
 * database queries all read SmugmugUploader_UserEmail, so sign-in must set it before they run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SmugmugUploader
{
    /// <summary>
    /// GlobalConstFile holds the state shared by the windows, the local database members and the backend client
    /// </summary>
    public static class GlobalConstFile
    {
        #region State
        /// <summary>
        /// Stays empty until sign-in. Local rows are stored with this email and filtered by it, so
        /// rows of another user of the same machine do not match.
        /// </summary>
        public static string SmugmugUploader_UserEmail = "";
        public static string Smugmug_User_Name = "";
        public static string Smugmug_User_ID = "";
        /// <summary>
        /// SmugFunc.callMethod(method) and SmugmugUploadHelper.SmugmugUpload sign their requests
        /// with this token and secret, so both values must be set before those calls.
        /// </summary>
        public static string RespToken_Smg = "";
        public static string RespSecret_Smg = "";
        public static string AffiliateCode = "";
        public static string userCurrentPlan = "free";
        public static int freeUserQuota = 500;
        public static int autoIntervalTimeSet = 30;
        public static bool reachedMainWorkingGrid = false;
        /// <summary>
        /// startProcess sets this flag and pauseProcess clears it.
        /// </summary>
        public static bool startClicked = false;
        public static bool ShouldEnable = false;
        public static bool informedUser = false;
        public static bool IsUploadRunning = false;
        /// <summary>
        /// False by default, so catch blocks that check this flag drop their errors silently.
        /// </summary>
        public static bool ShowCatchException = false;

        public static List<BackgroundWorker> bgws = new List<BackgroundWorker>();
        public static Dictionary<string, string> dictAlbum_Smugmug = new Dictionary<string, string>();
        /// <summary>
        /// Its keys become the items of the DestinationWindow dropdown.
        /// </summary>
        public static Dictionary<string, string> dictAlbum_Smugmug_ToChoose = new Dictionary<string, string>();

        public static StackPanel stkpnl_UC_AddNEwAccount = new StackPanel();
        public static StackPanel stkpnl_UC_AddNEwFolder = new StackPanel();
        #endregion

        #region Settings
        /// <summary>
        /// Read once when the type is first used. A missing key gives null.
        /// </summary>
        public static string Smugmug_CONSUMER_KEY = ConfigurationManager.AppSettings["Smugmug_CONSUMER_KEY"];
        public static string Smugmug_CONSUMER_SECRET = ConfigurationManager.AppSettings["Smugmug_CONSUMER_SECRET"];
        public static string token_log_smugmug = ConfigurationManager.AppSettings["token_log_smugmug"];
        public static string tag_accountConnected = ConfigurationManager.AppSettings["tag_accountConnected"];
        public static string tag_limitReached = ConfigurationManager.AppSettings["tag_limitReached"];
        public static string tag_folderAdded = ConfigurationManager.AppSettings["tag_folderAdded"];

        private static string BackendAddress = ConfigurationManager.AppSettings["backendAddress"];
        private static string LogServiceAddress = ConfigurationManager.AppSettings["logServiceAddress"];

        /// <summary>
        /// The endpoints are plain string joins, so backendAddress must end with a slash. For
        /// example, a base ending in /api/ gives .../api/quota for GetQuotaAllotedEndpoint. When
        /// the setting is missing, the null base adds nothing and only the relative part remains.
        /// </summary>
        public static string GetUserDetailsEndPoint = BackendAddress + "user/details";
        public static string UpdateUserInfoEndPoint = BackendAddress + "user/update";
        public static string GetUploaderAccountDetails = BackendAddress + "uploader/account";
        public static string CheckPicPaymentsEndPoint = BackendAddress + "payments/check";
        public static string GetQuotaAllotedEndpoint = BackendAddress + "quota";
        public static string GetTrackInviteEndPoint = BackendAddress + "invite/track";
        public static string UpdateTrackInviteEndPoint = BackendAddress + "invite/update";
        private static string LoginEndPoint = BackendAddress + "user/login";
        private static string RegisterEndPoint = BackendAddress + "user/register";
        private static string VerifyUserEndPoint = BackendAddress + "user/verify";
        private static string NurtureEndPoint = BackendAddress + "nurture";
        #endregion

        #region Upload process
        /// <summary>
        /// lets the upload loops run
        /// </summary>
        public static void startProcess()
        {
            startClicked = true;
        }

        /// <summary>
        /// stops the upload loops after their current file
        /// </summary>
        public static void pauseProcess()
        {
            // This only clears the flag. Nothing here interrupts a request that is already
            // running.
            startClicked = false;
        }
        #endregion

        #region Local database
        /// <summary>
        /// adds a column to a table of the local database when it is not there yet
        /// </summary>
        public static void addColumnNameIfNotExist(string tableName, string columnType, string columnName)
        {
            try
            {
                DataTable columns = pbmSqliteHelper.readerQuery("PRAGMA table_info(" + tableName + ")");
                foreach (DataRow column in columns.Rows)
                {
                    if (column["name"].ToString().ToUpper() == columnName.ToUpper())
                        return;
                }
                // Reached only when no column matched, so a repeated call adds nothing. Errors are
                // dropped and shown only when ShowCatchException is set.
                pbmSqliteHelper.insertDeleteUpdateQuery("ALTER TABLE " + tableName + " ADD COLUMN " + columnName + " " + columnType);
            }
            catch (Exception ex)
            {
                if (ShowCatchException)
                    System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// stores a folder or the connected account for the signed-in user; false when it is already there
        /// </summary>
        public static bool addFolderOrAccountDetailsIntoDB(string folderOrAccount, string folderOrUserName, string folderFullPath, string userAccountId, string token, string tokenSecret, bool uploadSubFolder)
        {
            // A folder path or account id that the user already has returns false without an
            // insert.
            if (checkFolderOrAccountExist(folderFullPath, folderOrAccount, userAccountId))
                return false;

            // An empty account id, as for folder rows, is stored as SQL NULL rather than as an
            // empty string.
            string accountId = userAccountId == "" ? "NULL" : "'" + userAccountId.Replace("'", "''") + "'";
            // New rows start with isPaused 0, store uploadSubFolder as 1 or 0, and leave
            // DestinationToUpload NULL until DestinationWindow saves one.
            string query = "INSERT INTO folderAndAccountInfo (folderOrAccount, folderOrUserName, folderFullPath, userAccountId, token, token_secret, isPaused, uploadSubFolder, appUserEmail) VALUES ('"
                + folderOrAccount + "','" + folderOrUserName.Replace("'", "''") + "','" + folderFullPath.Replace("'", "''") + "'," + accountId + ",'" + token.Replace("'", "''") + "','"
                + tokenSecret.Replace("'", "''") + "',0," + (uploadSubFolder ? "1" : "0") + ",'" + SmugmugUploader_UserEmail.Replace("'", "''") + "')";
            // True only when exactly one row was inserted.
            return pbmSqliteHelper.insertDeleteUpdateQuery(query) == 1;
        }

        /// <summary>
        /// whether the signed-in user has this folder (by its path) or this account (by its id)
        /// </summary>
        public static bool checkFolderOrAccountExist(string folderFullPath, string folderOrAccount, string userAccountId)
        {
            // Accounts are matched by userAccountId and anything else by folderFullPath, each
            // within the signed-in user. The argument that does not apply is ignored. scalarQuery
            // gives null when no row is found, which means the entry does not exist.
            string query = "select id from folderAndAccountInfo where folderOrAccount='" + folderOrAccount + "' and appUserEmail='" + SmugmugUploader_UserEmail.Replace("'", "''") + "' and "
                + (folderOrAccount == "account" ? "userAccountId='" + userAccountId.Replace("'", "''") + "'" : "folderFullPath='" + folderFullPath.Replace("'", "''") + "'");
            return pbmSqliteHelper.scalarQuery(query) != null;
        }
        #endregion

        #region Backend
        /// <summary>
        /// sends a request to the backend and returns the body of its reply
        /// </summary>
        private static string callBackend(string address, string method, JObject body)
        {
            // No body is written when none is given. GetResponse throws a WebException for an
            // error status, so callers get an exception instead of the reply body.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(address);
            request.Method = method;
            if (body != null)
            {
                // Compact JSON in UTF-8. ContentLength must be the byte count, not the character
                // count: "é" is one character but two bytes.
                byte[] bytes = Encoding.UTF8.GetBytes(body.ToString(Formatting.None));
                request.ContentType = "application/json";
                request.ContentLength = bytes.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// calls an endpoint of the backend for the signed-in user
        /// </summary>
        public static string NewAPICall(string endPoint, string method)
        {
            return callBackend(endPoint + "?login_email=" + Uri.EscapeDataString(SmugmugUploader_UserEmail), method, null);
        }

        /// <summary>
        /// stores the field values for the signed-in user
        /// </summary>
        public static JObject updateDatabase(Dictionary<string, string> where, Dictionary<string, string> fieldValues, string endPoint)
        {
            JObject body = new JObject();
            // A login_email key in where takes precedence over the signed-in user. All other keys
            // of where are ignored.
            body["login_email"] = where.ContainsKey("login_email") ? where["login_email"] : SmugmugUploader_UserEmail;
            body["data"] = JObject.FromObject(fieldValues);
            // The reply must be JSON, or Parse throws.
            return JObject.Parse(callBackend(endPoint, "POST", body));
        }

        /// <summary>
        /// signs the user in; "" when the server can't be reached
        /// </summary>
        public static string authenticateUser(string email, string password)
        {
            try
            {
                // Only a WebException is turned into "". That covers an unreachable server and
                // also any error status, such as a refused login. Other exceptions still
                // propagate.
                return callBackend(LoginEndPoint, "POST", new JObject { ["login_email"] = email, ["password"] = password });
            }
            catch (WebException)
            {
                return "";
            }
        }

        /// <summary>
        /// registers a new user
        /// </summary>
        public static string insertNewUserIntoDB_UserTable(string email, string userName, string platform, string inviteCode, string password)
        {
            // There is no catch here, so a network error or an error status reaches the caller as
            // a WebException.
            return callBackend(RegisterEndPoint, "POST", new JObject { ["login_email"] = email, ["name"] = userName, ["platform"] = platform, ["invite_code"] = inviteCode, ["password"] = password });
        }

        /// <summary>
        /// "free" or "paid"
        /// </summary>
        public static string getUserPaidOrFree(string email)
        {
            // Reads the "type" field of the reply. When the field is missing, the indexer returns
            // null and ToString throws a NullReferenceException.
            return JObject.Parse(callBackend(CheckPicPaymentsEndPoint + "?login_email=" + Uri.EscapeDataString(email), "GET", null))["type"].ToString();
        }

        /// <summary>
        /// makes sure the backend has this user for this app
        /// </summary>
        public static void verifyUserAndFix(string email, string app, string platform, string plan, string password)
        {
            // The reply is read but discarded.
            callBackend(VerifyUserEndPoint, "POST", new JObject { ["login_email"] = email, ["app"] = app, ["platform"] = platform, ["plan"] = plan, ["password"] = password });
        }

        /// <summary>
        /// keeps the connected SmugMug account on the backend
        /// </summary>
        public static void updateAccountInfoInMainDB(string email, string userName, string userId, string token, string tokenSecret)
        {
            Dictionary<string, string> fieldValues = new Dictionary<string, string>();
            fieldValues.Add("smugmug_username_windows", userName);
            fieldValues.Add("smugmug_id_windows", userId);
            fieldValues.Add("token_windows", token);
            fieldValues.Add("token_secret_windows", tokenSecret);
            // The email is passed as login_email, so this can update a user other than the
            // signed-in one.
            updateDatabase(new Dictionary<string, string> { { "login_email", email } }, fieldValues, UpdateUserInfoEndPoint);
        }

        /// <summary>
        /// clears the connected SmugMug account on the backend
        /// </summary>
        public static void updateAccountInfoInMainDB_OnRemove(string email, string userName, string userId)
        {
            // Sends empty strings for the token and secret but keeps the user name and id.
            updateAccountInfoInMainDB(email, userName, userId, "", "");
        }

        /// <summary>
        /// sends the user's uploaded photo and video counts to the backend
        /// </summary>
        public static void getFlickrSmugmugOrganizerCount()
        {
            // The query ends at photoOrVideo=, and each use appends a quoted type. Only rows with
            // uploaded='1' are counted, which are the rows SmugmugUploadHelper.SmugmugUpload
            // inserts.
            string countQuery = "select count(filePath) from uploadStatus where uploaded='1' and appUserEmail='" + SmugmugUploader_UserEmail.Replace("'", "''") + "' and photoOrVideo=";
            Dictionary<string, string> fieldValues = new Dictionary<string, string>();
            fieldValues.Add("smugmug_pic_count_windows", pbmSqliteHelper.scalarQuery(countQuery + "'photo'").ToString());
            fieldValues.Add("smugmug_vid_count_windows", pbmSqliteHelper.scalarQuery(countQuery + "'video'").ToString());
            // The empty where dictionary makes updateDatabase use the signed-in user's email.
            updateDatabase(new Dictionary<string, string>(), fieldValues, UpdateUserInfoEndPoint);
        }

        /// <summary>
        /// tags the user for the nurture mails
        /// </summary>
        public static JObject NurturePush(string email, string tag)
        {
            return JObject.Parse(callBackend(NurtureEndPoint, "POST", new JObject { ["login_email"] = email, ["tag"] = tag }));
        }

        /// <summary>
        /// sends one activity line to the log service
        /// </summary>
        public static void postToLogentries(string token, string line)
        {
            using (WebClient client = new WebClient())
            {
                // The token is appended directly to the log service address, and the line is
                // posted as the raw body.
                client.UploadString(LogServiceAddress + token, "POST", line);
            }
        }

        public static bool validateEmailAdd(string email)
        {
            return Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }
        #endregion
    }
}
