/*
 * Runs the main window of a desktop tool that signs a user in against a backend API, connects one
 * SmugMug account through OAuth and uploads chosen local folders. The user, the connected account
 * and the chosen folders are kept in a local SQLite database. Network and database work mostly
 * runs on BackgroundWorker instances, which marshal every UI change back through
 * Dispatcher.Invoke. Shared state sits in static fields of GlobalConstFile, such as the user
 * email, SmugMug tokens, plan, quota, album dictionary and the list of running upload workers, and
 * many methods here read and overwrite those fields. At start the window shows the login grid and
 * a worker restores any saved login; ViewWorkingMainGrid then loads the account and folders and
 * arms the auto-upload timer. Uploads are gated by the _busy event: startUploader sets it,
 * pauseUploader resets it, and the upload worker's DoWork waits on it before doing anything.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Windows.Shapes;
using System.Data.SQLite;
using System.Xml;
using System.Net;
using System.IO;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Windows.Automation;
using System.Security.Cryptography;
using System.Web;
using System.Xml.Linq;
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Media;
using System.Windows.Threading;

namespace SmugmugUploader
{
    using OAuthSignatureTypes = OAuth.OAuthBase.SignatureTypes;

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Auto-upload timer from System.Timers, so its Elapsed handler runs on a pool thread
        /// rather than the UI thread. autoSetTimeInterval sets its period from a stored minute
        /// count (minutes × 60000 ms), and ViewWorkingMainGrid attaches UploadTimeEvent to it.
        /// UploadTimeEvent stops the timer while it runs and restarts it in its finally block.
        /// </summary>
        public System.Timers.Timer intervalTimer_upload= new System.Timers.Timer();

        BackgroundWorker bgw_uploadPhoto;
        /// <summary>
        /// Created only inside ViewWorkingMainGrid. OnChanged, the handler for the folder watchers,
        /// reads its IsBusy, so ViewWorkingMainGrid must run before any watcher event arrives.
        /// </summary>
        BackgroundWorker bgw_checkModifiedDirectory;
        /// <summary>
        /// Tray icon built in InitializeNotifyIcon. Its double-click and the trayMenu1 items are
        /// the way back to a window that Window_Closing has minimised and hidden from the taskbar.
        /// </summary>
        System.Windows.Forms.NotifyIcon notify;
        BackgroundWorker bgw_OnAppStart;
        BackgroundWorker bgw_forCheckUpdate;
        BackgroundWorker bgw_forCheckUpdate_auto;
        /// <summary>
        /// Sends one diagnostic message, passed as the worker argument, to the remote log. Every
        /// caller tests IsBusy first, so a message raised while the previous one is still being
        /// sent is dropped rather than queued.
        /// </summary>
        BackgroundWorker bgw_putIntoLogEntries;
        /// <summary>
        /// Refreshes the remote per-service counts through
        /// GlobalConstFile.getFlickrSmugmugOrganizerCount. The quit handler and both quota checks
        /// start it, and each caller skips the start while it is busy.
        /// </summary>
        BackgroundWorker bgw_updateCountInMain;
        /// <summary>
        /// Tray context menu. InitializeNotifyIcon adds four items to it (Open, Check Update, About
        /// Us, Quit) and then attaches it to the icon.
        /// </summary>
        System.Windows.Forms.ContextMenuStrip trayMenu1 = new System.Windows.Forms.ContextMenuStrip();
        BackgroundWorker bgw_register;
        BackgroundWorker bgw_login;
        BackgroundWorker bgw_logout;

        /// <summary>
        /// Runs AuthenticateSmugmug off the UI thread. That method ends in getRequired, which can
        /// block for a long time while it polls a browser window, so running it here keeps the
        /// window responsive.
        /// </summary>
        BackgroundWorker bgw_AutheticateSmugMug;

        BackgroundWorker bgw_pushNurture;
        /// <summary>
        /// Replaced by a new instance on each click of the help-close image or the logo. It runs
        /// performQuotaFunc("close") in the background after the grids have been switched.
        /// </summary>
        BackgroundWorker bgw_closeHelp;
        /// <summary>
        /// Replaced by a new instance on every startUploader call, so a pause followed by a resume
        /// runs a fresh worker. It supports cancellation and progress reporting, although the
        /// handlers here use neither.
        /// </summary>
        BackgroundWorker bgw_Upload;

        /// <summary>
        /// Starts unsignalled. DoWork blocks on it until startUploader calls Set. pauseUploader
        /// calls Reset, so an upload worker started after a pause waits at WaitOne until the next
        /// start sets it again.
        /// </summary>
        private readonly ManualResetEvent _busy = new ManualResetEvent(false);

        /// <summary>
        /// Created in HyperLink_Ambass_Click. The share-link handlers reuse this same instance, so
        /// it stays null until the ambassador grid has been opened once. Starting it when it is
        /// null or still busy throws, and the handler's catch swallows that, so such a click is not
        /// counted.
        /// </summary>
        BackgroundWorker bgw_manageInviteClicks;

        /// <summary>
        /// constructor    
        /// </summary>
        public MainWindow()
        {
            // Builds the XAML tree. Every grid and label used below, including those in
            // AllNewGridCollapse, exists only after this call.
            InitializeComponent();

            // The three schema columns are added before bgw_OnAppStart is started below, because
            // its login check reads userInfo and folderAndAccountInfo. Rows in an existing
            // database get autoUploadTime 30 from the column default. Any failure in the
            // constructor goes to the catch at its end, and the steps after the failing call are
            // skipped.
            try
            {
                //add account column in DB;
                GlobalConstFile.addColumnNameIfNotExist("folderAndAccountInfo", "VARCHAR", "DestinationToUpload");

                //add state column in DB;
                GlobalConstFile.addColumnNameIfNotExist("uploadStatus", "VARCHAR", "DestinationToUpload");

                //add autoInterval time in DB;
                GlobalConstFile.addColumnNameIfNotExist("userInfo", "INTEGER DEFAULT 30", "autoUploadTime");

                //bgw_OnAppStart ----------------
                bgw_OnAppStart = new BackgroundWorker();
                bgw_OnAppStart.DoWork += new System.ComponentModel.DoWorkEventHandler(bgw_OnAppStart_DoWork);
                bgw_OnAppStart.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(bgw_OnAppStart_RunWorkerCompleted);
                // Starts the saved-login check on a pool thread at once. The constructor goes on
                // wiring the other workers and showing the login grid while that check runs.
                bgw_OnAppStart.RunWorkerAsync();
                //------------------------------//


                //bgw_forCheckUpdate ----------------
                bgw_forCheckUpdate = new BackgroundWorker();
                // Manual update check, started from the tray menu with no argument. Its DoWork
                // reads a null e.Argument as "user asked", so it also reports when no newer
                // version exists.
                bgw_forCheckUpdate.DoWork += new System.ComponentModel.DoWorkEventHandler(bgw_forCheckUpdate_DoWork);
                bgw_forCheckUpdate.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(bgw_forCheckUpdate_RunWorkerCompleted);
                //------------------------------//

                //bgw_forCheckUpdate_auto ----------------
                bgw_forCheckUpdate_auto = new BackgroundWorker();
                // Silent update check started by CheckLoginStateInCurrentMachine after a saved
                // login. It prompts only when a newer version is found and shows nothing
                // otherwise.
                bgw_forCheckUpdate_auto.DoWork += new System.ComponentModel.DoWorkEventHandler(bgw_forCheckUpdate_auto_DoWork);
                bgw_forCheckUpdate_auto.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(bgw_forCheckUpdate_auto_RunWorkerCompleted);
                //------------------------------//

                //bgw_AutheticateSmugMug ----------------
                bgw_AutheticateSmugMug = new BackgroundWorker();
                bgw_AutheticateSmugMug.DoWork += new System.ComponentModel.DoWorkEventHandler(bgw_AutheticateSmugMug_DoWork);
                bgw_AutheticateSmugMug.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(bgw_AutheticateSmugMug_RunWorkerCompleted);
                //------------------------------//

                //bgw_putIntoLogEntries ----------------
                bgw_putIntoLogEntries = new BackgroundWorker();
                bgw_putIntoLogEntries.DoWork += new DoWorkEventHandler(bgw_putIntoLogEntries_DoWork);
                bgw_putIntoLogEntries.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_putIntoLogEntries_RunWorkerCompleted);
                //------------------------------//

                //bgw_updateCountInMain ----------------
                bgw_updateCountInMain = new BackgroundWorker();
                bgw_updateCountInMain.DoWork += new DoWorkEventHandler(bgw_updateCountInMain_DoWork);
                bgw_updateCountInMain.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_updateCountInMain_RunWorkerCompleted);
                //------------------------------//

                //bgw_register ----------------
                bgw_register = new BackgroundWorker();
                bgw_register.DoWork += new DoWorkEventHandler(bgw_register_DoWork);
                bgw_register.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_register_RunWorkerCompleted);
                //------------------------------//

                //bgw_login ----------------
                bgw_login = new BackgroundWorker();
                bgw_login.DoWork += new DoWorkEventHandler(bgw_login_DoWork);
                bgw_login.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_login_RunWorkerCompleted);
                //------------------------------//

                //bgw_logout ----------------
                bgw_logout = new BackgroundWorker();
                bgw_logout.DoWork += new DoWorkEventHandler(bgw_logout_DoWork);
                bgw_logout.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_logout_RunWorkerCompleted);
                //------------------------------//

                //bgw_pushNurture ----------------
                bgw_pushNurture = new BackgroundWorker();
                // Posts the "folder added" tag to the backend when a folder is chosen from the
                // start screen. The call runs here so the folder dialog flow does not wait on the
                // network.
                bgw_pushNurture.DoWork += new DoWorkEventHandler(bgw_pushNurture_DoWork);
                bgw_pushNurture.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_pushNurture_RunWorkerCompleted);
                //------------------------------//


                if (!bgw_putIntoLogEntries.IsBusy)
                    bgw_putIntoLogEntries.RunWorkerAsync(" Mambouploader Luanching ");

                // Collapses every grid and shows the login grid first, so the user sees the login
                // form until the start worker either restores a saved session or leaves it in
                // place.
                AllNewGridCollapse();
                grid_MAINlogin.Visibility = Visibility.Visible;

                //initially collapse
                lbl_currentUploading.Visibility = Visibility.Collapsed;

                // The tray icon is created last, after the workers it may use (for example
                // bgw_forCheckUpdate behind "Check Update") have been wired.
                InitializeNotifyIcon();

            }
            catch (System.Exception ex)
            {
                // Errors here surface as a message box only when
                // GlobalConstFile.ShowCatchException is set; otherwise they are swallowed.
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// escapes a value for use inside a quoted SQL literal
        /// </summary>
        private static string escapeSql(string value)
        {
            // Doubles each single quote so that a value can sit inside '...' in the SQL strings
            // built in this class; for example a'b becomes a''b. A null value becomes an empty
            // string.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// protects a password for this Windows user before it is stored in the local database
        /// </summary>
        private static string protectPassword(string password)
        {
            // Encrypts with Windows DPAPI in CurrentUser scope and with no extra entropy, then
            // Base64-encodes the result for a text column. Only the same Windows user account can
            // reverse it, through unprotectPassword.
            return Convert.ToBase64String(ProtectedData.Protect(System.Text.Encoding.UTF8.GetBytes(password), null, DataProtectionScope.CurrentUser));
        }

        /// <summary>
        /// reads back a password that protectPassword stored; one stored before in plain text is read as it is
        /// </summary>
        private static string unprotectPassword(string storedPassword)
        {
            try
            {
                // Reverses protectPassword: Base64-decodes the value, then DPAPI-unprotects it and
                // reads the bytes as UTF-8.
                return System.Text.Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(storedPassword), null, DataProtectionScope.CurrentUser));
            }
            catch (Exception)
            {
                // Any failure lands here, whether from Base64 decoding (text that is not valid
                // Base64) or from DPAPI (text that decodes but was not protected by this user).
                // The stored text is then returned as it is, so a value saved as plain text still
                // logs in.
                return storedPassword;
            }
        }

        /// <summary>
        /// Reads the current user's auto-upload minutes from userInfo and restarts the timer with
        /// that period. Only 1, 5, 10, 20, 30, 40, 50 and 60 are accepted. Any other stored value,
        /// or no row at all, keeps whatever GlobalConstFile.autoIntervalTimeSet already holds.
        /// Exceptions are swallowed, so a failed query leaves the timer as it was.
        /// </summary>
        public void autoSetTimeInterval()
        {
            try
            {
                string getTimeInterval = "select autoUploadTime from userInfo where loginEmail='" + escapeSql(GlobalConstFile.SmugmugUploader_UserEmail) + "'";
                object objgetTimeInterval = pbmSqliteHelper.scalarQuery(getTimeInterval);

                // scalarQuery gives null when no userInfo row matches the current email. In that
                // case the switch is skipped, but the timer is still restarted below with the
                // previous minute count.
                if (objgetTimeInterval != null)
                {
                    // The value is matched as text, so a stored 15 or 0 falls through every case
                    // and the interval stays unchanged.
                    switch (objgetTimeInterval.ToString())
                    {
                        case "1":
                            GlobalConstFile.autoIntervalTimeSet = 1;
                            break;
                        case "5":
                            GlobalConstFile.autoIntervalTimeSet = 5;
                            break;
                        case "10":
                            GlobalConstFile.autoIntervalTimeSet = 10;
                            break;
                        case "20":
                            GlobalConstFile.autoIntervalTimeSet = 20;
                            break;
                        case "30":
                            GlobalConstFile.autoIntervalTimeSet = 30;
                            break;
                        case "40":
                            GlobalConstFile.autoIntervalTimeSet = 40;
                            break;
                        case "50":
                            GlobalConstFile.autoIntervalTimeSet = 50;
                            break;
                        case "60":
                            GlobalConstFile.autoIntervalTimeSet = 60;
                            break;
                    }
                }

                // Stopping first resets the countdown, so a new interval counts from now rather
                // than from the last tick.
                intervalTimer_upload.Enabled = false;
                intervalTimer_upload.Stop();
                // Minutes to milliseconds; for example a stored 20 gives 60000 × 20 = 1,200,000 ms
                // between ticks.
                intervalTimer_upload.Interval = 60000 * GlobalConstFile.autoIntervalTimeSet;
                intervalTimer_upload.Enabled = true;
                intervalTimer_upload.Start();
            }
            catch (Exception exM)
            {
            }
        }
        #region bgw_putIntoLogEntries
        private void bgw_putIntoLogEntries_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The worker argument is the message text. A null argument throws here, and the
                // catch below swallows it, so nothing is logged.
                string putContentIntoLog = e.Argument.ToString();
                GlobalConstFile.postToLogentries(GlobalConstFile.token_log_smugmug, putContentIntoLog);
            }
            catch (Exception)
            {
            }
        }
        private void bgw_putIntoLogEntries_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }
        #endregion
        #region bgw_OnAppStart
        private void bgw_OnAppStart_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs the whole restore-login sequence on the worker thread. That method reaches the
            // UI only through Dispatcher.Invoke.
            CheckLoginStateInCurrentMachine();
        }
        private void bgw_OnAppStart_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }
        #endregion
        #region method_GetSmugmugAccountInfoIfConnected
        /// <summary>
        /// whether the backend has a SmugMug account connected for the user; null when it could not tell
        /// </summary>
        public bool? GetSmugmugAccountInfoIfConnected(string email)
        {
            try
            {
                // Asks the backend for the user's details; NewAPICall builds the request for
                // GetUserDetailsEndPoint. The result has three states: true means a SmugMug
                // account is stored for the user, false means the backend reports none, and null
                // means the answer could not be read.
                string getAccInfo_RespWebResponse = GlobalConstFile.NewAPICall(GlobalConstFile.GetUserDetailsEndPoint, "GET");

                JObject getAccInfo_jsonResponse = JObject.Parse(getAccInfo_RespWebResponse);
                // The status test ignores case, so "success" and "Success" both count. Any other
                // status returns null.
                if (getAccInfo_jsonResponse["status"].ToString().ToUpper().Equals("SUCCESS"))
                {
                    // A username of exactly "" or exactly " " means no account is connected and
                    // returns false. Any other text, including several spaces, is treated as
                    // connected.
                    if (getAccInfo_jsonResponse["data"]["smugmug_username_windows"].ToString() != "")
                    {
                        if (getAccInfo_jsonResponse["data"]["smugmug_username_windows"].ToString() != " ")
                        {
                            // On success the backend's username, user id, token and token secret
                            // overwrite the four static fields that the OAuth calls in
                            // loadSmugmugAlbum_ToChoose and the account checks use.
                            GlobalConstFile.Smugmug_User_Name = getAccInfo_jsonResponse["data"]["smugmug_username_windows"].ToString();
                            GlobalConstFile.Smugmug_User_ID = getAccInfo_jsonResponse["data"]["smugmug_id_windows"].ToString();
                            GlobalConstFile.RespToken_Smg = getAccInfo_jsonResponse["data"]["token_windows"].ToString();
                            GlobalConstFile.RespSecret_Smg = getAccInfo_jsonResponse["data"]["token_secret_windows"].ToString();
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }

                }
                else
                {
                    // A response whose status is not SUCCESS gives null, like an exception does.
                    // Callers read null as "unknown" and change nothing.
                    return null;
                }

            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion
        #region method_GetAddedAccounts_exist
        /// <summary>
        /// Reconciles the local account row with the backend and then updates the account label and
        /// the album list. The method is called from worker threads, so UI work goes through the
        /// dispatcher. With a null answer from the backend it only clears the account panel.
        /// </summary>
        public void GetAddedAccounts_exist()
        {
            try
            {
                // The account panel is emptied on the UI thread before any network call, so it
                // stays empty if the backend cannot be reached.
                App.Current.Dispatcher.Invoke(new Action(() =>
                {
                    GlobalConstFile.stkpnl_UC_AddNEwAccount.Children.Clear();
                }));

                //get Account details from online
                bool? accountConnected = GetSmugmugAccountInfoIfConnected(GlobalConstFile.SmugmugUploader_UserEmail);
                // Only true or false change anything below. Null (backend unreachable or
                // unreadable) leaves the local database as it is.
                if (accountConnected == true)
                {

                    DataTable tb_existOrNot_folderAndAccInfo = new DataTable();
                    string query_existOrNot = "select userAccountId,folderOrUserName,token,token_secret from folderAndAccountInfo where folderOrAccount='account' and appUserEmail='" + escapeSql(GlobalConstFile.SmugmugUploader_UserEmail) + "'";
                    tb_existOrNot_folderAndAccInfo = pbmSqliteHelper.readerQuery(query_existOrNot);

                    if (tb_existOrNot_folderAndAccInfo.Rows.Count > 0)
                    {
                        // Only the first local account row for this user is compared. When its
                        // SmugMug user id equals the backend's, the account is the same and only
                        // the token may differ.
                        if (tb_existOrNot_folderAndAccInfo.Rows[0]["userAccountId"].ToString() == GlobalConstFile.Smugmug_User_ID)
                        {
                            // Tokens are compared without regard to case. When they differ, the
                            // local token and secret are sent to the backend (see the values added
                            // below), so here the local copy wins.
                            if (tb_existOrNot_folderAndAccInfo.Rows[0]["token"].ToString().ToUpper() != GlobalConstFile.RespToken_Smg.ToUpper())
                            {
                                Dictionary<string, string> updateQuery_Data = new Dictionary<string, string>();
                                Dictionary<string, string> updateQuery_fieldValues = new Dictionary<string, string>();

                                updateQuery_Data.Add("login_email", GlobalConstFile.SmugmugUploader_UserEmail);

                                // The values come from the local row, not from the backend
                                // response, so the backend is updated to match this machine.
                                updateQuery_fieldValues.Add("token_windows", tb_existOrNot_folderAndAccInfo.Rows[0]["token"].ToString());
                                updateQuery_fieldValues.Add("token_secret_windows", tb_existOrNot_folderAndAccInfo.Rows[0]["token_secret"].ToString());

                                JObject updateQuery_result = GlobalConstFile.updateDatabase(updateQuery_Data, updateQuery_fieldValues, GlobalConstFile.UpdateUserInfoEndPoint);
                            }
                        }
                        else
                        {
                            // The backend reports a different SmugMug user than the local row, so
                            // every local field of the account row is overwritten with the
                            // backend's values; here the backend wins.
                            string updateQuery = "update folderAndAccountInfo set folderOrUserName='" + GlobalConstFile.Smugmug_User_Name.Replace("'", "''") + "', userAccountId='" + escapeSql(GlobalConstFile.Smugmug_User_ID) + "', token='" + escapeSql(GlobalConstFile.RespToken_Smg) + "', token_secret='" + escapeSql(GlobalConstFile.RespSecret_Smg) + "' where folderOrAccount='account' and appUserEmail='" + escapeSql(GlobalConstFile.SmugmugUploader_UserEmail) + "'";
                            pbmSqliteHelper.insertDeleteUpdateQuery(updateQuery);
                        }

                    }
                    else
                    {
                        // No local account row exists yet, so one is created from the backend
                        // values just read.
                        GlobalConstFile.addFolderOrAccountDetailsIntoDB("account", GlobalConstFile.Smugmug_User_Name, "", GlobalConstFile.Smugmug_User_ID, GlobalConstFile.RespToken_Smg, GlobalConstFile.RespSecret_Smg, false);
                    }

                    // Reached for every true answer, whichever branch ran above. It shows the
                    // username and loads that account's albums into the destination dictionary.
                    AddNewAccountToList(GlobalConstFile.Smugmug_User_Name, "old");
                    loadSmugmugAlbum_ToChoose();
                }
                else if (accountConnected == false)
                {
                    // The backend has no account for this user, so the local account rows are
                    // deleted as well and the label shows "Not connected.".
                    string delQuery = "Delete from folderAndAccountInfo where folderOrAccount='account' and appUserEmail='" + escapeSql(GlobalConstFile.SmugmugUploader_UserEmail) + "'";
                    pbmSqliteHelper.insertDeleteUpdateQuery(delQuery);

                    AddNewAccountToList("Not connected.", "old");
                }
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
        }
        #endregion
        #region method_loadSmugmugAlbum_ToChoose
        /// <summary>
        /// Fetches the connected account's albums from the SmugMug API with an OAuth 1.0 signed GET
        /// and adds each album title and id to GlobalConstFile.dictAlbum_Smugmug_ToChoose. It uses
        /// the token and secret currently in GlobalConstFile, so the account must be loaded first.
        /// Any error ends the method quietly and leaves the dictionary partly filled.
        /// </summary>
        public void loadSmugmugAlbum_ToChoose()
        {
            try
            {
                // Locks on the ucAddFolder Type object, so this fetch is serialised against any
                // other code that locks on the same object.
                lock (typeof(ucAddFolder))
                {
            App.Current.Dispatcher.Invoke(new Action(() =>
                {
                }));

                // HMAC-SHA1 signature over the albums.get URL. It is built from the consumer key
                // and secret and the user's token and secret, with a fresh timestamp and nonce for
                // this request.
                OAuth.OAuthBase OAuth = new OAuth.OAuthBase();
                string nURL, nNormalizedUrl;


                // get user album
                Uri URL_getAlbums = new Uri(System.Configuration.ConfigurationManager.AppSettings["smugmugApiAddress"] + "?method=smugmug.albums.get");
                string timestamp_getAlbums = OAuth.GenerateTimeStamp();
                string nonce_getAlbums = OAuth.GenerateNonce();
                OAuth.includeVersion = true;
                string signature_getAlbums = OAuth.GenerateSignature(URL_getAlbums, GlobalConstFile.Smugmug_CONSUMER_KEY, GlobalConstFile.Smugmug_CONSUMER_SECRET, GlobalConstFile.RespToken_Smg, GlobalConstFile.RespSecret_Smg, "GET", timestamp_getAlbums, nonce_getAlbums, OAuthSignatureTypes.HMACSHA1,
                    out nURL, out nNormalizedUrl);
                // The signed request URL is the normalised base URL, then "?", then the normalised
                // parameters, then the URL-encoded signature appended as oauth_signature.
                String output_getAlbums = nURL + "?" + nNormalizedUrl + "&oauth_signature=" + OAuth.UrlEncode(signature_getAlbums);

                //cll Url and get response

                Uri link_getAlbums = new Uri(output_getAlbums);
                HttpWebRequest request_getAlbums = WebRequest.Create(link_getAlbums) as HttpWebRequest;
                // Synchronous HTTP call on the calling thread. A non-success HTTP status throws
                // WebException, which ends the method through the outer catch.
                HttpWebResponse response_getAlbums = request_getAlbums.GetResponse() as HttpWebResponse;
                StreamReader reader_getAlbums = new StreamReader(response_getAlbums.GetResponseStream());
                string result_getAlbums = reader_getAlbums.ReadToEnd();
                reader_getAlbums.Close();

                JObject jsonResponse_getAlbums = JObject.Parse(result_getAlbums);

                //appen values in dictionary
                if (jsonResponse_getAlbums["Albums"] != null)
                {
                    // Albums are added on the UI thread one by one. Each album sits in its own
                    // try, so an album missing Title or id is skipped and the rest are still
                    // added.
                    foreach (JToken albumInfo in jsonResponse_getAlbums["Albums"])
                    {
                        try
                        {

                            App.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    // Titles are the dictionary keys, so when two albums share a
                                    // title the first album's id is kept. For example, two albums
                                    // titled "Trip" leave only the id of the first one listed.
                                    if (!GlobalConstFile.dictAlbum_Smugmug_ToChoose.ContainsKey(albumInfo["Title"].ToString()))
                                    {
                                        GlobalConstFile.dictAlbum_Smugmug_ToChoose.Add(albumInfo["Title"].ToString(), albumInfo["id"].ToString());
                                    }
                                }));




                        }
                        catch (Exception ffve)
                        {
                        }
                    }
                }
                }
            }
            catch (Exception)
            {
            }

        }
        #endregion
        #region method_GetAddedFolders_exist
        /// <summary>
        /// method_GetAddedFolders_exist load added folders
        /// </summary>
        public  void GetAddedFolders_exist(string source)
        {
            // Rebuilds the folder panel from the database, newest folder first (order by id desc).
            // The source argument is handed to each ucAddFolder: "folder" for display and "upload"
            // from the upload worker. Any other value adds no rows. Folders whose paths no longer
            // exist on disk are left out of the panel but stay in the database.
            try
            {

                DataTable tb_existOrNot = new DataTable();
                // The panel is cleared on the UI thread before the query, so a failing query
                // leaves it empty rather than stale.
                App.Current.Dispatcher.Invoke(new Action(() =>
                {
                    //clear the stackpanel
                    GlobalConstFile.stkpnl_UC_AddNEwFolder.Children.Clear();
                }));

                // Folder rows are filtered by the current app user's email, so each user signed in
                // on this machine sees only their own folders.
                string query_existOrNot = "select folderOrUserName,folderFullPath,isPaused,token,token_secret from folderAndAccountInfo where folderOrAccount='folder' and appUserEmail='" + escapeSql(GlobalConstFile.SmugmugUploader_UserEmail) + "' order by id desc";
                tb_existOrNot = pbmSqliteHelper.readerQuery(query_existOrNot);
                if (tb_existOrNot.Rows.Count > 0)
                {

                    // The whole loop runs inside one Dispatcher.Invoke because it creates WPF
                    // controls, and those must be made on the UI thread.
                    App.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // Emptying GlobalConstFile.bgws resets the count that setUploadButton and
                        // the click handlers test to decide whether an upload is running. It
                        // happens before the ucAddFolder instances are rebuilt.
                        GlobalConstFile.bgws.Clear();
                        for (int k = 0; k < tb_existOrNot.Rows.Count; k++)
                        {
                            try
                            {
                                
                                GlobalConstFile.stkpnl_UC_AddNEwFolder.Orientation = Orientation.Vertical;
                                ucAddFolder objAddFolderInstance;

                                bool isPausedVerify;
                                // isPaused is read as text: only a value equal to "FALSE" in any
                                // case means not paused. Any other value, including an empty cell,
                                // passes true.
                                if (tb_existOrNot.Rows[k]["isPaused"].ToString().ToUpper() == "FALSE")
                                {
                                    isPausedVerify = false;
                                }
                                else
                                {
                                    isPausedVerify = true;
                                }
                                // The "folder" and "upload" branches differ only in the last
                                // constructor argument, which ucAddFolder receives as its mode.
                                if (source.ToUpper() == "FOLDER")
                                {
                                    // Directory.Exists is false for a removed folder and also for
                                    // an unreachable drive, so such rows are skipped silently.
                                    if (Directory.Exists(tb_existOrNot.Rows[k]["folderFullPath"].ToString()))
                                    {
                                        grid_foldersHeader.Visibility = System.Windows.Visibility.Visible;
                                        objAddFolderInstance = new ucAddFolder(tb_existOrNot.Rows[k]["folderOrUserName"].ToString(), this, tb_existOrNot.Rows[k]["folderFullPath"].ToString(), isPausedVerify, false, tb_existOrNot.Rows[k]["token"].ToString(), tb_existOrNot.Rows[k]["token_secret"].ToString(), "folder");
                                        objAddFolderInstance.Margin = new Thickness(0, 0, 0, 2);

                                        GlobalConstFile.stkpnl_UC_AddNEwFolder.Children.Add(objAddFolderInstance);
                                        // The same panel instance is assigned again on every row.
                                        // Repeating the assignment changes nothing after the first
                                        // time.
                                        scroll_OnlineAccountCollection.Content = GlobalConstFile.stkpnl_UC_AddNEwFolder;
                                    }
                                }
                                else if (source.ToUpper() == "UPLOAD")
                                {
                                    if (Directory.Exists(tb_existOrNot.Rows[k]["folderFullPath"].ToString()))
                                    {
                                        grid_foldersHeader.Visibility = System.Windows.Visibility.Visible;
                                        objAddFolderInstance = new ucAddFolder(tb_existOrNot.Rows[k]["folderOrUserName"].ToString(), this, tb_existOrNot.Rows[k]["folderFullPath"].ToString(), isPausedVerify, false, tb_existOrNot.Rows[k]["token"].ToString(), tb_existOrNot.Rows[k]["token_secret"].ToString(), "upload");
                                        objAddFolderInstance.Margin = new Thickness(0, 0, 0, 2);

                                        GlobalConstFile.stkpnl_UC_AddNEwFolder.Children.Add(objAddFolderInstance);
                                        scroll_OnlineAccountCollection.Content = GlobalConstFile.stkpnl_UC_AddNEwFolder;
                                    }
                                }

                            }
                            catch (Exception exxdsf)
                            {
                            }
                        }
                    }));
                }
                else
                {
                    // No folder rows at all means the column header is hidden. When rows exist but
                    // none is on disk, the header keeps its earlier visibility.
                    App.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        grid_foldersHeader.Visibility = System.Windows.Visibility.Collapsed;
                    }));
                }
            }
            catch (Exception ex)
            {

                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
        }
        #endregion
        #region method_InitializeNotifyIcon
        private void InitializeNotifyIcon()
        {
           // A Windows Forms NotifyIcon is used, because WPF has no tray icon of its own. It stays
           // visible for the life of the process.
           notify = new System.Windows.Forms.NotifyIcon();

            notify.Icon = Properties.Resources.logo16x161;
            notify.Text = "Mambo";
            notify.Visible = true;
            // Double-clicking the tray icon restores the window when it is minimised (see
            // showMainWindow below).
            notify.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(Notify_MouseDoubleClick);


            System.Drawing.Image imgQuit = Properties.Resources.quite;
            System.Drawing.Image imgOpen = Properties.Resources.logo16x16;
            System.Drawing.Image imgUpdate = Properties.Resources.updates;
            System.Drawing.Image imgAbout = Properties.Resources.backupinfo;

            // Menu order is Open, Check Update, About Us, Quit. Each item's Click is wired to a
            // handler in this class.
            trayMenu1.Items.Add("Open Mambo", imgOpen).Click += new EventHandler(showMainWindow);
            trayMenu1.Items.Add("Check Update", imgUpdate).Click += new EventHandler(CheckUpdate);
            trayMenu1.Items.Add("About Us", imgAbout).Click += new EventHandler(AboutUs);
            trayMenu1.Items.Add("Quit", imgQuit).Click += new EventHandler(shutDownApplication);

            notify.ContextMenuStrip = trayMenu1;
        }

        /// <summary>
        /// Logs the click and opens the about dialog modally from the tray menu. Failures are
        /// swallowed.
        /// </summary>
        private void AboutUs(object sender, EventArgs e)
        {
            try
            {

                //debug-----------------
                if (!bgw_putIntoLogEntries.IsBusy)
                    bgw_putIntoLogEntries.RunWorkerAsync(GlobalConstFile.SmugmugUploader_UserEmail + " About us clicked " + DateTime.Now);
                //------------------------------------
                
                AboutUs objAboutUs = new AboutUs();
                objAboutUs.ShowDialog();
            }
            catch (Exception Excc)
            {
            }
        }

        /// <summary>
        /// Starts the manual update check with no argument, which makes it report "latest version"
        /// when nothing newer exists. A click while a check is still running is ignored.
        /// </summary>
        private void CheckUpdate(object sender, System.EventArgs e)
        {
            try
            {

                //debug-----------------
                if (!bgw_putIntoLogEntries.IsBusy)
                    bgw_putIntoLogEntries.RunWorkerAsync(GlobalConstFile.SmugmugUploader_UserEmail + " Check update clicked " + DateTime.Now);
                //------------------------------------
                if (!bgw_forCheckUpdate.IsBusy)
                    bgw_forCheckUpdate.RunWorkerAsync();
            }
            catch (Exception exc)
            {
            }
        }
        #endregion
        #region method_bgw_forCheckUpdate
        /// <summary>
        /// Compares the version published next to the update files with the installed version and,
        /// if the user agrees, downloads and starts the updater and then exits. Every error is
        /// swallowed: a network failure or a version text that is not a number ends the check
        /// without a message.
        /// </summary>
        private void bgw_forCheckUpdate_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                try
                {
                    // Plain-text version file fetched from the updateFolderAddress setting. The
                    // original text is kept in orginalVersionAPI for the prompt, and the dots are
                    // removed for the numeric comparison.
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["updateFolderAddress"] + "SmugmugUploader_new_version.txt");
                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                    StreamReader sr = new StreamReader(response.GetResponseStream());
                    String newVersion = sr.ReadToEnd();
                    var orginalVersionAPI = newVersion;
                    // Dots are removed so the version can be read as one integer; for example
                    // "1.2.6" becomes "126".
                    newVersion = newVersion.Replace(".", "");
                    sr.Close();

                    //Build version
                    String installVersion = System.Configuration.ConfigurationManager.AppSettings["installVersion"].ToString();
                    installVersion = installVersion.Replace(".", "");
                    String buildVersion = System.Configuration.ConfigurationManager.AppSettings["buildVersion"].ToString();
                    // The installed number is installVersion without dots, followed by
                    // buildVersion. For example "1.2" and "5" give "125". Against a remote "1.2.6"
                    // (126), 126 > 125 offers the update.
                    installVersion = installVersion + buildVersion;


                    // Both sides are parsed with Convert.ToInt32. A non-numeric value throws
                    // FormatException, which the catches below swallow, so the user sees nothing.
                    if (Convert.ToInt32(newVersion) > Convert.ToInt32(installVersion))
                    {
                        MessageBoxResult mBoxResult = MessageBox.Show("A new version of Mambo (" + orginalVersionAPI + ") is available. Do you want to proceed with the update? Mambo will Exit and Restart in the process.", "Mambo Update", MessageBoxButton.YesNo, MessageBoxImage.Question);

                        // Only an explicit Yes downloads. No closes the prompt and leaves the app
                        // running.
                        if (mBoxResult == MessageBoxResult.Yes)
                        {
                            try
                            {
                                WebClient wc = new WebClient();
                                // The updater is saved in the user's temp folder, replacing any
                                // earlier copy there, and then started from that path.
                                wc.DownloadFile(System.Configuration.ConfigurationManager.AppSettings["updateFolderAddress"] + "downloadDll.exe", System.IO.Path.GetTempPath() + "downloadDll.exe");


                                // When GetOSName reports "Windows Vista" the updater starts with
                                // the runas verb, which shows the elevation prompt. GetOSName
                                // gives that name for every Windows NT version whose major number
                                // is 6.
                                if (GetOSName() == "Windows Vista")
                                {
                                    ProcessStartInfo startInfo = new ProcessStartInfo();
                                    startInfo.UseShellExecute = true;
                                    startInfo.Verb = "runas";


                                    startInfo.FileName = System.IO.Path.GetTempPath() + "downloadDll.exe";
                                    Process.Start(startInfo);

                                    // The window is closed and the application shut down on the UI
                                    // thread right after the updater starts. The dispatcher is
                                    // needed because this code runs on the worker thread.
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        this.Close();
                                        Application.Current.Shutdown();
                                    }));

                                }
                                else
                                {


                                    Process.Start(System.IO.Path.GetTempPath() + "downloadDll.exe");
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        this.Close();
                                        Application.Current.Shutdown();
                                    }));
                                }
                            }
                            catch (Exception exC)
                            {
                                MessageBox.Show("Sorry, Mambo could not be updated. Please contact us at support@photobackup.example for help.");
                            }
                        }
                        else
                        {
                        }

                    }
                    else
                    {
                        //not invoked by auto check up
                        if (e.Argument == null)
                        {
                            // A null argument marks a check the user started from the tray, so
                            // only that kind of check tells the user they are up to date.
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                MessageBox.Show("You are running latest version of Mambo", "Check Update", MessageBoxButton.OK, MessageBoxImage.Information);
                            }));
                        }
                    }
                }
                catch (Exception exc)
                {
                }
            }
            catch (Exception exc)
            {
            }
        }

        /// <summary>
        /// Same comparison, download and restart as bgw_forCheckUpdate_DoWork, but it never says
        /// "latest version". It is started automatically after a saved login.
        /// </summary>
        private void bgw_forCheckUpdate_auto_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["updateFolderAddress"] + "SmugmugUploader_new_version.txt");
                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                    StreamReader sr = new StreamReader(response.GetResponseStream());
                    String newVersion = sr.ReadToEnd();
                    var orginalVersionAPI = newVersion;
                    newVersion = newVersion.Replace(".", "");
                    sr.Close();

                    //Build version
                    String installVersion = System.Configuration.ConfigurationManager.AppSettings["installVersion"].ToString();
                    installVersion = installVersion.Replace(".", "");
                    String buildVersion = System.Configuration.ConfigurationManager.AppSettings["buildVersion"].ToString();
                    installVersion = installVersion + buildVersion;


                    if (Convert.ToInt32(newVersion) > Convert.ToInt32(installVersion))
                    {
                        MessageBoxResult mBoxResult = MessageBox.Show("A new version of Mambo (" + orginalVersionAPI + ") is available. Do you want to proceed with the update? Mambo will Exit and Restart in the process.", "Mambo Update", MessageBoxButton.YesNo, MessageBoxImage.Question);

                        if (mBoxResult == MessageBoxResult.Yes)
                        {
                            try
                            {
                                WebClient wc = new WebClient();
                                wc.DownloadFile(System.Configuration.ConfigurationManager.AppSettings["updateFolderAddress"] + "downloadDll.exe", System.IO.Path.GetTempPath() + "downloadDll.exe");

                                if (GetOSName() == "Windows Vista")
                                {
                                    ProcessStartInfo startInfo = new ProcessStartInfo();
                                    startInfo.UseShellExecute = true;
                                    startInfo.Verb = "runas";


                                    startInfo.FileName = System.IO.Path.GetTempPath() + "downloadDll.exe";
                                    Process.Start(startInfo);

                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        this.Close();
                                        Application.Current.Shutdown();
                                    }));

                                }
                                else
                                {


                                    Process.Start(System.IO.Path.GetTempPath() + "downloadDll.exe");
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        this.Close();
                                        Application.Current.Shutdown();
                                    }));
                                }
                            }
                            catch (Exception exC)
                            {
                                MessageBox.Show("Sorry, Mambo could not be updated. Please contact us at support@photobackup.example for help.");
                            }
                        }
                        else
                        {
                        }

                    }
                    else
                    {
                    }
                }
                catch (Exception exc)
                {
                }
            }
            catch (Exception exc)
            {
            }
        }

        /// <summary>
        /// Get windows version
        /// </summary>
        /// <returns></returns>
        public string GetOSName()
        {
            // Maps Environment.OSVersion to a display name. The name is used only to choose the
            // elevated start of the updater.
            OperatingSystem os = System.Environment.OSVersion;
            string os_name = "UNKNOWN";

            // Win32Windows covers the 9x family, chosen by minor version: 0, 10 or 90. Any other
            // minor keeps "UNKNOWN".
            switch (os.Platform)
            {
                case System.PlatformID.Win32Windows:
                    {
                        switch (os.Version.Minor)
                        {
                            case 0:
                                os_name = "Windows 95";
                                break;
                            case 10:

                                if (os.Version.Revision.ToString() == "2222A")
                                    os_name = "Windows 98 Second Edition";
                                else
                                    os_name = "Windows 98";
                                break;
                            case 90:
                                os_name = "Windows Me";
                                break;
                        }
                        break;
                    }
                case System.PlatformID.Win32NT:
                    {
                        // Win32NT is chosen by major version. A major number outside 3 to 6, or a
                        // major 5 with a minor above 2, keeps "UNKNOWN".
                        switch (os.Version.Major)
                        {
                            case 3:
                                os_name = "Windows NT 3.51";
                                break;
                            case 4:
                                os_name = "Windows NT 4.0";
                                break;
                            case 5:
                                if (os.Version.Minor == 0)
                                    os_name = "Windows 2000";
                                else if (os.Version.Minor == 1)
                                    os_name = "Windows XP";
                                else if (os.Version.Minor == 2)
                                    os_name = "Windows Server 2003";
                                break;
                            // Every NT 6.x version maps to the same name, whatever its minor
                            // number, so 6.1 also returns "Windows Vista".
                            case 6:
                                os_name = "Windows Vista";
                                break;
                        }
                        break;
                    }
            }
            return os_name;
        }



        private void bgw_forCheckUpdate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        private void bgw_forCheckUpdate_auto_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }
        #endregion
        private void showMainWindow(object sender, System.EventArgs e)
        {
            try
            {
                // The tray Open item restores the window only when it is minimised. Setting
                // ShowInTaskbar back to true undoes the hiding done by Window_Closing. A window
                // that is already visible is left as it is.
                if (this.WindowState == System.Windows.WindowState.Minimized)
                {
                    this.WindowState = System.Windows.WindowState.Normal;
                    this.ShowInTaskbar = true;
                }
                else
                {
                }

            }
            catch (Exception exc)
            {
            }
        }

        protected void shutDownApplication(object sender, System.EventArgs e)
        {
            try
            {
                // Quit asks for confirmation. The log message and the count refresh are started on
                // their workers just before Application.Current.Shutdown.
                MessageBoxResult mBoxResult = MessageBox.Show("Quit Mambo?", "Exit", MessageBoxButton.YesNo, MessageBoxImage.Question);

                if (mBoxResult == MessageBoxResult.Yes)
                {
                    //debug-----------------
                    if (!bgw_putIntoLogEntries.IsBusy)
                        bgw_putIntoLogEntries.RunWorkerAsync(GlobalConstFile.SmugmugUploader_UserEmail + " App is quiting " + DateTime.Now);
                    //------------------------------------

                    if (!bgw_updateCountInMain.IsBusy)
                        bgw_updateCountInMain.RunWorkerAsync();

                    // Shutdown is called right after the workers are started, without waiting for
                    // them to finish.
                    Application.Current.Shutdown();
                }
                else
                {

                }
            }
            catch (Exception ee)
            {
            }
        }

        /// <summary>
        /// Same restore as the tray Open item, through the overload that takes no arguments.
        /// </summary>
        private void Notify_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.showMainWindow();
        }
        private void showMainWindow()
        {
            try
            {
                if (this.WindowState == System.Windows.WindowState.Minimized)
                {
                    this.WindowState = System.Windows.WindowState.Normal;
                    this.ShowInTaskbar = true;
                }
                else
                {
                }

            }
            catch (Exception exc)
            {
            }
        }



        private void btn_AddNewSmugmugAccount_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the in-app SmugMug browser in "old" mode, modally, only when no account is
                // stored yet; otherwise it tells the user to remove the current account first.
                if (!CheckAlreadyOneAccountConnected())
                {
                    SmugmugBrowser objSmugmugBrowser = new SmugmugBrowser(this, "old");
                    objSmugmugBrowser.AuthenticateSmugmug();
                    objSmugmugBrowser.ShowDialog();
                }
                else
                {

                    MessageBox.Show("You have already connected a SmugMug account.To Connect other one please remove previous connceted account.", "Connect account", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
            }
            catch (Exception exc)
            {
            }
        }

        #region method_CheckAlreadyOneAccountConnected
        /// <summary>
        /// method_CheckAlreadyOneAccountConnected checks whether an account is already connected
        /// </summary>
        public bool CheckAlreadyOneAccountConnected()
        {
            // Asks for a non-null userAccountId in any folderAndAccountInfo row of the current
            // user. scalarQuery returns the first column of the first matching row; a null or
            // empty value means false and any other value means true. An exception also gives
            // false, which lets the calling handlers go on as if no account were connected.
            try
            {
                string query = "select userAccountId from folderAndAccountInfo where userAccountId is not null and appUserEmail='" + escapeSql(GlobalConstFile.SmugmugUploader_UserEmail) + "'";
                object obj = pbmSqliteHelper.scalarQuery(query);

                if (obj != null)
                {
                    if (obj.ToString() != "")
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());

                // Failure counts as "not connected", so the add-account handlers may go on to open
                // the connect flow after a database error.
                return false;
            }
        }
        #endregion
        #region method_checkLoginStateInCurrentMachine
        /// <summary>
        /// method_checkLoginStateInCurrentMachine of the app in the system
        /// </summary>
        public void CheckLoginStateInCurrentMachine()
        {
            // Restores a saved session on start and when a grid is closed before the main grid was
            // reached. It reads the first userInfo row, signs in with it, sets the plan and title,
            // shows the main grid, loads quota and counts, and hides the splash screen. Without a
            // saved row it shows the login grid. Exceptions are swallowed, so a failure partway
            // can leave earlier steps done.
            try
            {
                DataTable objDataTable = new DataTable();
                string query = "select loginEmail,password from userInfo";
                // The query has no filter and only Rows[0] is used below; the login paths here
                // insert a row only while the table is empty.
                objDataTable = pbmSqliteHelper.readerQuery(query);

                //if user already logged in
                if (objDataTable.Rows.Count > 0)
                {
                    // The stored password is decrypted in place in the DataTable, so every later
                    // use of Rows[0]["password"] in this method sees plain text.
                    objDataTable.Rows[0]["password"] = unprotectPassword(objDataTable.Rows[0]["password"].ToString());
                    // The login fields are filled and "signing in" is shown on the UI thread,
                    // because this method runs on the start worker.
                    App.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        txb_loginEmail.Text = objDataTable.Rows[0]["loginEmail"].ToString();
                        txb_loginPwd.Password = objDataTable.Rows[0]["password"].ToString();

                        lbl_SigningIn.Visibility = System.Windows.Visibility.Visible;
                    }));

                    // The backend check only supplies AffiliateCode. The steps after it run
                    // whatever the result, including an empty response.
                    string authenticateResult = GlobalConstFile.authenticateUser(objDataTable.Rows[0]["loginEmail"].ToString(), objDataTable.Rows[0]["password"].ToString());
                    if (authenticateResult != "")
                    {
                        var jsonResponse_AcceptSent = JObject.Parse(authenticateResult);
                        // Any status other than SUCCESS leaves AffiliateCode with its earlier
                        // value.
                        if (jsonResponse_AcceptSent["status"].ToString().ToUpper() == "SUCCESS")
                        {
                            GlobalConstFile.AffiliateCode = jsonResponse_AcceptSent["data"]["user_hash"].ToString();
                        }
                    }

                    // The email is stored before any call that builds a query or request with
                    // SmugmugUploader_UserEmail, such as the update check, account sync and folder
                    // load below.
                    GlobalConstFile.SmugmugUploader_UserEmail = objDataTable.Rows[0]["loginEmail"].ToString();

                    // The silent update check runs in parallel with the rest of this sequence.
                    if (!bgw_forCheckUpdate_auto.IsBusy)
                        bgw_forCheckUpdate_auto.RunWorkerAsync();

                    // The plan text is compared without regard to case. Only "FREE" and "PAID"
                    // change userCurrentPlan and the title; any other answer leaves both as they
                    // were.
                    string getPlanInfo = GlobalConstFile.getUserPaidOrFree(objDataTable.Rows[0]["loginEmail"].ToString());

                    String installVersion = System.Configuration.ConfigurationManager.AppSettings["installVersion"].ToString();
                    String buildVersion = System.Configuration.ConfigurationManager.AppSettings["buildVersion"].ToString();
                    // Display version is installVersion "." buildVersion; for example "2.1" and
                    // "7" give "2.1.7".
                    string fullVersion = installVersion + "." + buildVersion;
                    

                    if (getPlanInfo.ToUpper() == "FREE")
                    {
                        App.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            GlobalConstFile.userCurrentPlan = "free";
                            this.Title = "Mambo Free [" + fullVersion + "]";
                        }));
                    }
                    else if (getPlanInfo.ToUpper() == "PAID")
                    {
                        App.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            GlobalConstFile.userCurrentPlan = "premium";
                            this.Title = "Mambo Premium [" + fullVersion + "]";
                        }));
                    }


                    //verify user present in user table for windows app
                    GlobalConstFile.verifyUserAndFix(objDataTable.Rows[0]["loginEmail"].ToString(), "Mambouploader", "Windows", "Free", objDataTable.Rows[0]["password"].ToString());

                    // Shows the main grid, loads the account and folders, and starts the
                    // auto-upload timer. See ViewWorkingMainGrid.
                    ViewWorkingMainGrid(objDataTable.Rows[0]["loginEmail"].ToString());

                    // The quota is loaded before the counts so the free-plan label can show
                    // "used/quota". getFreeQuota returns 0 when the backend fails.
                    GlobalConstFile.freeUserQuota = getFreeQuota(objDataTable.Rows[0]["loginEmail"].ToString());

                    // Fills the "backed up" label and, for free users, shows the Go Premium link.
                    GetTotalBackedUpFiles_atStart();
                    //QUOTA
                    performQuotaFunc("upload");

                    // The splash screen is hidden last, once the main grid and the labels are
                    // filled.
                    App.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        grid_SplashScreen.Visibility = System.Windows.Visibility.Collapsed;
                    }));
                }
                else
                {
                    // An empty userInfo table means nobody is signed in on this machine, so the
                    // login grid is shown.
                    ViewLoginGrid();
                }
            }
            catch (Exception ex)
            {

            }
        }
        #endregion
        #region Grid Management

        /// <summary>
        /// view Login Grid
        /// </summary>
        public void ViewLoginGrid()
        {
            try
            {
                // Safe to call from any thread: it collapses every grid and shows the login grid
                // in one dispatcher call.
                App.Current.Dispatcher.Invoke(new Action(() =>
                {
                    AllNewGridCollapse();
                    grid_MAINlogin.Visibility = System.Windows.Visibility.Visible;
                }));
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// view main working grid
        /// </summary>
        /// <param name="userName"></param>
        public void ViewWorkingMainGrid(string userName)
        {
            // Shows the main grid for the signed-in user, then loads the account and the folders
            // from worker context. It then creates the folder-change worker and starts the
            // auto-upload timer. The steps must come in this order: the folder header is hidden
            // first, so that GetAddedFolders_exist can show it again only when a folder on disk is
            // found.
            try
            {
                App.Current.Dispatcher.Invoke(new Action(() =>
                {
                    grid_foldersHeader.Visibility = System.Windows.Visibility.Collapsed;
                }));
                // Setting reachedMainWorkingGrid tells the close handlers to return to this grid
                // rather than redo the login check.
                App.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        AllNewGridCollapse();
                        grid_MainWorking.Visibility = System.Windows.Visibility.Visible;
                        grid_TopMost.Visibility = System.Windows.Visibility.Visible;
                        lbl_UserName.Text = "Welcome, " + userName;
                        lbl_UserName.ToolTip = userName;
                        GlobalConstFile.reachedMainWorkingGrid = true;
                    }));

                    // Account sync and album load run before the folders are loaded, and each does
                    // its network calls on the calling thread.
                    GetAddedAccounts_exist();
                    GetAddedFolders_exist("folder");

                    // A new worker replaces any earlier one each time this method runs, so
                    // OnChanged always starts the newest one.
                    bgw_checkModifiedDirectory = new BackgroundWorker();
                    bgw_checkModifiedDirectory.DoWork += new DoWorkEventHandler(bgw_checkModifiedDirectory_DoWork);
                    bgw_checkModifiedDirectory.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_checkModifiedDirectory_RunWorkerCompleted);

                    // Removing the handler before adding it keeps exactly one UploadTimeEvent
                    // subscription, however often this method runs for repeated logins.
                    this.intervalTimer_upload.Elapsed -= new System.Timers.ElapsedEventHandler(UploadTimeEvent);
                    this.intervalTimer_upload.Elapsed += new System.Timers.ElapsedEventHandler(UploadTimeEvent);
                    // Reads the stored minute count and (re)starts the timer, so the first
                    // automatic upload comes one full interval after sign-in.
                    autoSetTimeInterval();
            }
            catch (System.Exception ex)
            {
            }
        }


        private void bgw_checkModifiedDirectory_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
        }

        private void bgw_checkModifiedDirectory_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }
        #endregion
        #region method_isFolderAssociated
        public bool isFolderAssociated()
        {
            try
            {
                // Any folder row for the current user counts. Only whether a row exists matters,
                // not whether its folder is still on disk.
                string query = "select folderOrUserName from folderAndAccountInfo where folderOrAccount='folder' and appUserEmail='" + escapeSql(GlobalConstFile.SmugmugUploader_UserEmail) + "'";
                object obj = pbmSqliteHelper.scalarQuery(query);
                // A non-null scalar means at least one folder row matched.
                if (obj != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        #endregion
        #region AddNewAccountToList
        public void AddNewAccountToList(string UserName, string source)
        {
            try
            {
                // Only the account label changes; the source argument selects branches that do
                // nothing.
                App.Current.Dispatcher.Invoke(new Action(() =>
                {
                    lbl_FlickrUserName.Content = UserName;
                }));

                if (source.ToUpper() == "NEW")
                {
                }
                else if (source.ToUpper() == "OLD")
                {

                }
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
        }
        #endregion
        #region method_GoToaccountSuccessAndAddFolderGrid
        public void GoToaccountSuccessAndAddFolderGrid()
        {
            try
            {
                //check if folder associated
                if (!isFolderAssociated())
                {
                    App.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            AllNewGridCollapse();
                            grid_TopMost.Visibility = Visibility.Visible;
                        }));
                }
                else
                {
                    App.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        AllNewGridCollapse();
                        grid_MainWorking.Visibility = Visibility.Visible;
                        grid_TopMost.Visibility = Visibility.Visible;
                        GlobalConstFile.reachedMainWorkingGrid = true;
                    }));
                }
            }
            catch (Exception ex)
            {
            }
        }
        #endregion
        #region CreateFileWatcher
        /// <summary>
        /// Watches a folder and every subfolder at any depth for created entries and routes each
        /// one to OnChanged. A separate watcher is made per directory, and IncludeSubdirectories is
        /// not set on any of them. The watchers are local variables and are not stored in a field.
        /// </summary>
        public void CreateFileWatcher(string path)
        {
            try
            {
                // The subfolder list is taken before any watcher exists, so if this scan throws
                // (for example access denied) no watcher is created at all.
                string[] get_SubFoldersList = Directory.GetDirectories(path, "*", SearchOption.AllDirectories);

                FileSystemWatcher watcher = new FileSystemWatcher();
                watcher.Path = path;

                // Only the Created event is subscribed below, so these filter flags affect which
                // changes the watcher looks at, but only creations reach OnChanged.
                watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite | NotifyFilters.LastAccess;

                watcher.Created += new FileSystemEventHandler(OnChanged);

                watcher.EnableRaisingEvents = true;

                // Each subfolder watcher is in its own try, so a folder that cannot be watched is
                // skipped and the rest are still set up.
                for (int i = 0; i < get_SubFoldersList.Length; i++)
                {
                    try
                    {
                        FileSystemWatcher watcher_forSubfolder = new FileSystemWatcher();
                        watcher_forSubfolder.Path = get_SubFoldersList[i];
                        watcher_forSubfolder.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite | NotifyFilters.LastAccess;
                        watcher_forSubfolder.Created += new FileSystemEventHandler(OnChanged);
                        watcher_forSubfolder.EnableRaisingEvents = true;
                    }
                    catch (Exception exxx)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
            }

        }

        /// <summary>
        /// Runs on a watcher thread. A burst of new files starts the worker once; creations that
        /// arrive while it is busy are ignored.
        /// </summary>
        private void OnChanged(object source, FileSystemEventArgs e)
        {
            if (!bgw_checkModifiedDirectory.IsBusy)
                bgw_checkModifiedDirectory.RunWorkerAsync();
        }

        #endregion
        #region method_GetTotalBackedUpFiles
        /// <summary>
        /// method_GetTotalBackedUpFiles gets the total backedup files
        /// </summary>
        public void GetTotalBackedUpFiles()
        {
            #region try
            // Sets the "backed up" label from the backend's photo_used count. The count is
            // formatted with "0,0" in the invariant culture, so 1234 shows as "1,234". For a free
            // plan the quota is appended: 120 used of 500 shows "120/500 photos & videos backed
            // up.". A failed count shows as 0.
            try
            {
                int totalFilesBackedUp = checkIfFreeQuotaExceedsNEW();

                if (GlobalConstFile.userCurrentPlan.ToUpper() == "FREE")
                {
                    App.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        linkLbl_GoPremium.Visibility = Visibility.Visible;
                        // Free-plan text is "used/quota"; for example "120/500 photos & videos
                        // backed up.".
                        lbl_TotalBackedUp.Content = totalFilesBackedUp.ToString("0,0", System.Globalization.CultureInfo.InvariantCulture) + "/" + GlobalConstFile.freeUserQuota + " photos & videos backed up.";
                    }));
                }
                else
                {
                    App.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        linkLbl_GoPremium.Visibility = Visibility.Collapsed;
                        // Paid plans show only the used count, and the Go Premium link is
                        // collapsed.
                        lbl_TotalBackedUp.Content = totalFilesBackedUp.ToString("0,0", System.Globalization.CultureInfo.InvariantCulture) + " photos & videos backed up.";
                    }));
                }

            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
            #endregion
        }

        /// <summary>
        /// method_gets_GetTotalBackedUpFiles_atStart gets the total backedup files
        /// </summary>
        public void GetTotalBackedUpFiles_atStart()
        {
            #region try
            // Same steps as GetTotalBackedUpFiles. It is the variant called right after a login.
            try
            {


                int totalFilesBackedUp = checkIfFreeQuotaExceedsNEW();

                if (GlobalConstFile.userCurrentPlan.ToUpper() == "FREE")
                {
                    App.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        linkLbl_GoPremium.Visibility = Visibility.Visible;
                        lbl_TotalBackedUp.Content = totalFilesBackedUp.ToString("0,0", System.Globalization.CultureInfo.InvariantCulture) + "/" + GlobalConstFile.freeUserQuota + " photos & videos backed up.";
                    }));
                }
                else
                {
                    App.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        linkLbl_GoPremium.Visibility = Visibility.Collapsed;
                        lbl_TotalBackedUp.Content = totalFilesBackedUp.ToString("0,0", System.Globalization.CultureInfo.InvariantCulture) + " photos & videos backed up.";
                    }));
                }

            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
            #endregion
        }

        /// <summary>
        /// get total online photos and videos
        /// </summary>
        public int getTotalPhVdCountAtStart()
        {
            // Adds the SmugMug picture and video counts from the account details endpoint. The
            // result is 0 when the status is not SUCCESS or when any step throws.
            int smugmug_PicCount = 0;
            int smugmug_VidCount = 0;
            int totalPH_VD_count = 0;

            try
            {
                string get_RespWebResponse = GlobalConstFile.NewAPICall(GlobalConstFile.GetUploaderAccountDetails, "GET");

                JObject jsonResponse = JObject.Parse(get_RespWebResponse);
                if (jsonResponse["status"].ToString().ToUpper().Equals("SUCCESS"))
                {
                    smugmug_PicCount = Convert.ToInt32(jsonResponse["data"]["smugmug_pic_count_windows"].ToString());
                    smugmug_VidCount = Convert.ToInt32(jsonResponse["data"]["smugmug_vid_count_windows"].ToString());

                    // Example: 300 pictures and 25 videos give 325.
                    totalPH_VD_count = (smugmug_PicCount + smugmug_VidCount);
                }

                return totalPH_VD_count;
            }
            catch (Exception ex)
            {
                // The total is assigned only after both counts parse, so an exception returns 0
                // rather than a partial sum.
                return totalPH_VD_count;
            }
        }

        /// <summary>
        /// remove connected account
        /// </summary>
        private void img_RemoveConnectedFlickrAccount_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Removes the connected SmugMug account locally and on the backend, after
            // confirmation. Removal is refused while an upload is running, and it is a no-op when
            // no account is stored. The local state is cleared only when exactly one row was
            // deleted.
            try
            {
                // An upload counts as running when there are active upload workers and the start
                // flag is set.
                if (GlobalConstFile.bgws.Count != 0 && GlobalConstFile.startClicked)
                {
                    MessageBox.Show("Upload is running. Please pause curent upload process and proceed.", "Upload is running", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                else if (!CheckAlreadyOneAccountConnected())
                {
                    // Nothing is stored for this user, so there is nothing to remove.
                    MessageBox.Show("Account not connected.", "Mambo", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    //debug-----------------
                    if (!bgw_putIntoLogEntries.IsBusy)
                        bgw_putIntoLogEntries.RunWorkerAsync(GlobalConstFile.SmugmugUploader_UserEmail + " Remove account clicked " + DateTime.Now);
                    //------------------------------------

                    if (!GlobalConstFile.startClicked)
                    {
                        // The confirmation names the account from
                        // GlobalConstFile.Smugmug_User_Name, which
                        // GetSmugmugAccountInfoIfConnected or the connect flow filled.
                        MessageBoxResult mBoxResult = MessageBox.Show("Do you want to remove SmugMug account <" + GlobalConstFile.Smugmug_User_Name + ">", "Remove", MessageBoxButton.YesNo, MessageBoxImage.Question);

                        if (mBoxResult == MessageBoxResult.Yes)
                        {
                            // The delete matches name, SmugMug id, row type and app user together,
                            // so a row whose name or id no longer matches the in-memory values is
                            // not removed.
                            string delQuery = "delete from folderAndAccountInfo where folderOrUserName='" + GlobalConstFile.Smugmug_User_Name.Replace("'", "''") + "' and userAccountId='" + escapeSql(GlobalConstFile.Smugmug_User_ID) + "' and folderOrAccount='account' and appUserEmail='" + escapeSql(GlobalConstFile.SmugmugUploader_UserEmail) + "'";
                            int i = pbmSqliteHelper.insertDeleteUpdateQuery(delQuery);

                            // Exactly one deleted row is required. With 0 rows, or more than one,
                            // the label, tokens and albums stay as they are.
                            if (i == 1)
                            {
                                AddNewAccountToList("Not connected.", "old");

                                GlobalConstFile.Smugmug_User_ID = "";
                                GlobalConstFile.Smugmug_User_Name = "";
                                GlobalConstFile.RespToken_Smg = "";
                                GlobalConstFile.RespSecret_Smg = "";
                                // The add-account icon is shown again, so the user can connect
                                // another account.
                                img_AddFlickrAccount.Visibility = Visibility.Visible;

                                // Album titles from the removed account are cleared, so
                                // destination choices no longer list them.
                                GlobalConstFile.dictAlbum_Smugmug_ToChoose.Clear();

                                GlobalConstFile.updateAccountInfoInMainDB_OnRemove(GlobalConstFile.SmugmugUploader_UserEmail, GlobalConstFile.Smugmug_User_Name, GlobalConstFile.Smugmug_User_ID);
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        // Reached when the start flag is set but no upload workers are listed, for
                        // example between the click and the worker list being filled.
                        MessageBox.Show("Upload is in progress. Kindly pause upload and then remove", "Uploading", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
        }


        public void DisableCrossIconOfAccount()
        {
            try
            {


                // Disables the remove-account icon on the UI thread, so it can be called from
                // upload code on any thread.
                App.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        img_RemoveConnectedFlickrAccount.IsEnabled = false;
                    }));
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
        }

        public void EnableCrossIconOfAccount()
        {
            try
            {


                App.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // Re-enabling depends on GlobalConstFile.ShouldEnable, so a caller can
                        // keep the icon disabled by clearing that flag.
                        if (GlobalConstFile.ShouldEnable)
                        {
                            img_RemoveConnectedFlickrAccount.IsEnabled = true;
                        }
                    }));
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// getCallFromGoogleFacebookBrowserv of login from web browser
        /// </summary>
        /// <param name="emailAddress"></param>
        /// <param name="password"></param>
        public void GetCallFromGoogleFacebookBrowser(string emailAddress, string password)
        {
            // Completes a sign-in for the email and password given here; the Google, Facebook,
            // login and register paths can all lead here. With an empty userInfo table it stores
            // the user, sets the plan and title, and opens the main grid. Otherwise it only
            // overwrites the stored email and password. Exceptions are swallowed, leaving the
            // login screen as it is.
            try
            {
                // Any userInfo row makes obj_verifyUser non-null and sends the call to
                // savePassword. This is how a second sign-in on the same machine is handled.
                string verifyUser = "select id from userInfo";
                object obj_verifyUser = pbmSqliteHelper.scalarQuery(verifyUser);
                if (obj_verifyUser == null)
                {
                    #region INSET_USERINFO
                    // The machine's first network adapter address is stored with the user row.
                    string macAddress = GetMACAddress();
                    // Inserts the user row with the password protected by DPAPI and a default
                    // auto-upload time of 30 minutes. It returns the number of inserted rows, or 0
                    // on an exception.
                    int i = MAC_AddessExistOrNot(macAddress, "Windows", emailAddress, password);
                    // Only one inserted row goes on; with 0 the method ends and the login screen
                    // stays.
                    if (i == 1)
                    {
                        GlobalConstFile.SmugmugUploader_UserEmail = emailAddress;

                        // The plan comes from the payments endpoint, unlike the saved-login path,
                        // which calls getUserPaidOrFree.
                        string verifyPayment = GlobalConstFile.NewAPICall(GlobalConstFile.CheckPicPaymentsEndPoint, "GET");

                        JObject jsonResponseCheck = JObject.Parse(verifyPayment);
                        // This response is read through its "type" key rather than "status"; a
                        // missing key throws and ends the method in the catch.
                        string plan_Type = jsonResponseCheck["type"].ToString();



                        String installVersion = System.Configuration.ConfigurationManager.AppSettings["installVersion"].ToString();
                        String buildVersion = System.Configuration.ConfigurationManager.AppSettings["buildVersion"].ToString();
                        string fullVersion = installVersion + "." + buildVersion;

                        // Only "FREE" and "PAID" (any case) set the plan and title; any other type
                        // leaves both unchanged.
                        if (plan_Type.ToUpper() == "FREE")
                        {
                            App.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                GlobalConstFile.userCurrentPlan = "free";
                                this.Title = "Mambo Free [" + fullVersion + "]";
                            }));
                        }
                        else if (plan_Type.ToUpper() == "PAID")
                        {
                            App.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                GlobalConstFile.userCurrentPlan = "premium";
                                this.Title = "Mambo Premium [" + fullVersion + "]";
                            }));
                        }

                        //verify user present in user table for windows app
                        GlobalConstFile.verifyUserAndFix(emailAddress, "Mambouploader", "Windows", "Free", password);

                        // Same main-grid entry as the saved-login path: account sync, folder load
                        // and timer start.
                        ViewWorkingMainGrid(emailAddress);

                        GetTotalBackedUpFiles_atStart();
                        //QUOTA
                        performQuotaFunc("upload");
                    }
                    else
                    {
                    }
                    #endregion
                }
                else
                {
                    // Overwrites the stored email and protected password, and shows no main grid
                    // from this branch.
                    savePassword(emailAddress, password);
                }
            }
            catch (Exception ex)
            {

            }
        }


        /// <summary>
        /// method_GoToConnectSmugmugGrid
        /// </summary>
        /// <param name="name"></param>
        public void GoToConnectSmugmugGrid(string name)
        {
            // Shows only the top bar with the welcome text and its tooltip. The dispatcher call
            // makes it safe from the login workers.
            try
            {

                App.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        AllNewGridCollapse();
                        grid_TopMost.Visibility = Visibility.Visible;

                        lbl_UserName.Text = "Welcome, " + name;
                        lbl_UserName.ToolTip = name;
                    }));

            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// method AllNewGridCollapse
        /// </summary>
        private void AllNewGridCollapse()
        {
            // Every caller first hides all grids and messages here, then shows the ones it needs,
            // so exactly the wanted grids end up visible. Dispatcher.Invoke runs the block at once
            // when called on the UI thread and waits for it when called from a worker.
            App.Current.Dispatcher.Invoke(new Action(() =>
            {
                grid_MainWorking.Visibility = Visibility.Collapsed;
                grid_TopMost.Visibility = Visibility.Collapsed;
                grid_Help.Visibility = Visibility.Collapsed;
                grid_SplashScreen.Visibility = Visibility.Collapsed;
                grid_showQuotaExpireInfo.Visibility = Visibility.Collapsed;
                grid_MAINlogin.Visibility = Visibility.Collapsed;
                lbl_ShowErrorMsg.Visibility = Visibility.Collapsed;
                lbl_SigningUp.Visibility = Visibility.Collapsed;
                lbl_SigningIn.Visibility = Visibility.Collapsed;
                grid_Ambassador.Visibility = Visibility.Collapsed;
            }));
        }
        #endregion
        #region method_MAC_AddessExistOrNot
        /// <summary>
        /// method_MAC_AddessExistOrNot inserts the user with the mac address into sqlite
        /// </summary>
        public int MAC_AddessExistOrNot(string macAddress, string platform, string loginEmail, string password)
        {
            // Inserts one userInfo row holding the address, platform, email, DPAPI-protected
            // password and auto-upload minutes. It returns what insertDeleteUpdateQuery reports,
            // which callers treat as the inserted row count, or 0 when the insert throws.
            int result = 0;
            // Default auto-upload period for a new user, read later by autoSetTimeInterval: 30
            // gives 60000 × 30 = 1,800,000 ms between automatic runs.
            int timeInMinutes = 30;

            try
            {
                // Every text value passes through escapeSql, and the password is protected before
                // escaping. The minutes value is written inside quotes.
                string query = "INSERT INTO userInfo (mac_id, platform,loginEmail,password,autoUploadTime) VALUES ('" + escapeSql(macAddress) + "','" + escapeSql(platform) + "','" + escapeSql(loginEmail) + "','" + escapeSql(protectPassword(password)) + "','" + timeInMinutes + "')";
                result = pbmSqliteHelper.insertDeleteUpdateQuery(query);
                return result;
            }
            catch (Exception ex)
            {
                return result;
            }
        }
        #endregion
        #region method_GetMACAddress
        /// <summary>
        /// method_GetMACAddress of this machine
        /// </summary>
        public String GetMACAddress()
        {
            // Returns the physical address of the first adapter, in enumeration order, whose
            // address text is not empty, whatever its type or state. With no such adapter it
            // returns "".
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            String sMacAddress = string.Empty;
            foreach (NetworkInterface adapter in nics)
            {
                // An adapter whose address text is empty, such as a loopback, leaves sMacAddress
                // empty, so the next adapter is tried.
                if (sMacAddress == String.Empty)// only return MAC Address from first card  
                {
                    IPInterfaceProperties properties = adapter.GetIPProperties();
                    sMacAddress = adapter.GetPhysicalAddress().ToString();
                }
            }
            return sMacAddress;
        }
        #endregion
        #region method_img_AddFlickrAccount_MouseLeftButtonDown
        /// <summary>
        /// method_img_AddFlickrAccount_MouseLeftButtonDown connect account
        /// </summary>
        private void img_AddFlickrAccount_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Starts the SmugMug connect flow on a worker after two checks: no upload is running
            // and no account is stored yet.
            try
            {
                // Same running-upload test as the remove handler: active workers exist and the
                // start flag is set.
                if (GlobalConstFile.bgws.Count != 0 && GlobalConstFile.startClicked)
                {
                    MessageBox.Show("Upload is running. Please pause curent upload process and proceed.", "Upload is running", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                else if (CheckAlreadyOneAccountConnected())
                {
                    MessageBox.Show("You have already connected your SmugMug account. To connect another account kindly remove previously added then proceed.", "Mambo", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                else
                {
                    // A second click while the connect flow is still waiting for the browser is
                    // ignored.
                    if (!bgw_AutheticateSmugMug.IsBusy)
                        bgw_AutheticateSmugMug.RunWorkerAsync();

                }
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
        }
        #endregion
        #region method_bgw_AutheticateSmugMug
        private void bgw_AutheticateSmugMug_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Runs the request-token step and then the blocking browser poll in getRequired,
                // all on this worker thread.
                AuthenticateSmugmug();
            }
            catch (Exception ex)
            {

            }
        }

        private void bgw_AutheticateSmugMug_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {

            }
            catch (Exception exc)
            {
            }
        }
        #endregion

        /// <summary>
        /// waits for the browser to reach the authorisation success page and connects the account
        /// </summary>
        private void getRequired()
        {
            // Polls the iexplore processes until one shows the authorisation callback in its
            // address bar. It then closes that window and exchanges the request token for an
            // access token. Next it reads the SmugMug user id and name, and stores the account
            // locally and on the backend if it is new. It needs RespToken_Smg and RespSecret_Smg
            // to hold the request token that AuthenticateSmugmug set.
            try
            {
                bool found = false;
                // Looks for processes by the name "iexplore", which is the browser that
                // AuthenticateSmugmug starts.
                Process[] processes = Process.GetProcessesByName("iexplore");

                // With no such process the poll ends at once, so closing the browser before
                // authorising ends the wait without an error.
                if (processes.Length == 0) return;

                foreach (Process process in processes)
                {
                    try
                    {
                        // A process without a main window, such as a background instance, cannot
                        // be read and is skipped.
                        if (process.MainWindowHandle == IntPtr.Zero)
                        {
                            continue;
                        }

                        // UI Automation reads the address bar text from another process, without
                        // any browser extension.
                        AutomationElement ieWindow = AutomationElement.FromHandle(process.MainWindowHandle);

                        // The address bar is taken to be the first edit control owned by this
                        // process that is both a control element and a content element.
                        System.Windows.Automation.Condition cond = new AndCondition(
                            new PropertyCondition(AutomationElement.ProcessIdProperty, process.Id),
                            new PropertyCondition(AutomationElement.IsControlElementProperty, true),
                            new PropertyCondition(AutomationElement.IsContentElementProperty, true),
                            new PropertyCondition(AutomationElement.ControlTypeProperty, ControlType.Edit));

                        // FindFirst returns null when no edit control matches, so the next line
                        // throws and the per-process catch skips this process.
                        AutomationElement addressBar = ieWindow.FindFirst(TreeScope.Descendants, cond);
                        // The current address is read through the edit control's ValuePattern.
                        string ieAddress = ((ValuePattern)addressBar.GetCurrentPattern(ValuePattern.Pattern)).Current.Value;

                        // Only an address containing the callback prefix counts as authorised; any
                        // other page means the user is still signing in.
                        if (!ieAddress.Contains("https://www.photobackup.example/?Access="))
                        {
                            continue;
                        }
                        else
                        {
                            found = true;
                            // The browser window is closed before the token exchange, so the user
                            // sees the flow end right away.
                            process.CloseMainWindow();

                            #region Calling after Authorisation
                            // A new signer is used for the token exchange. It signs with the
                            // request token and secret stored by AuthenticateSmugmug.
                            OAuth.OAuthBase OAuth = new OAuth.OAuthBase();
                            string nURL_smgToken, nNormalizedUrl_smgToken;

                            // get access token
                            Uri URL_smgToken = new Uri(System.Configuration.ConfigurationManager.AppSettings["smugmugOAuthAddress"] + "getAccessToken.mg");
                            string consumerKey = GlobalConstFile.Smugmug_CONSUMER_KEY;
                            string consumerSecret = GlobalConstFile.Smugmug_CONSUMER_SECRET;

                            string timestamp = OAuth.GenerateTimeStamp();
                            string nonce = OAuth.GenerateNonce();
                            OAuth.includeVersion = true;
                            string signature = OAuth.GenerateSignature(URL_smgToken, consumerKey, consumerSecret, GlobalConstFile.RespToken_Smg, GlobalConstFile.RespSecret_Smg, "GET", timestamp, nonce, OAuthSignatureTypes.HMACSHA1,
                                out nURL_smgToken, out nNormalizedUrl_smgToken);
                            String output = nURL_smgToken + "?" + nNormalizedUrl_smgToken + "&oauth_signature=" + OAuth.UrlEncode(signature);

                            //cll Url and get response
                            Uri link = new Uri(output);
                            HttpWebRequest req = WebRequest.Create(link) as HttpWebRequest;
                            HttpWebResponse responsereply = req.GetResponse() as HttpWebResponse;
                            StreamReader reader_smgToken = new StreamReader(responsereply.GetResponseStream());
                            string result = reader_smgToken.ReadToEnd();
                            reader_smgToken.Close();

                            //Dont proceed unless token and secret exxtracted
                            if (result.Contains("oauth_token=") && result.Contains("oauth_token_secret="))
                            {
                                // The response is split on '&' and the first two parts are taken
                                // by position. For example
                                // "oauth_token=abc&oauth_token_secret=def" gives "abc" and "def".
                                // When either key is missing, the request token stays in these
                                // fields.
                                GlobalConstFile.RespToken_Smg = result.Split('&')[0].Replace("oauth_token=", "");
                                GlobalConstFile.RespSecret_Smg = result.Split('&')[1].Replace("oauth_token_secret=", "");
                            }

                            //call Smugmug to get users userid and name
                            URL_smgToken = new Uri(System.Configuration.ConfigurationManager.AppSettings["smugmugRestApiAddress"] + "?method=smugmug.auth.checkAccessToken");
                            // The next call checks the new access token against the REST endpoint
                            // to learn the SmugMug user id and name, signed like the exchange
                            // above.
                            consumerKey = GlobalConstFile.Smugmug_CONSUMER_KEY;
                            consumerSecret = GlobalConstFile.Smugmug_CONSUMER_SECRET;

                            timestamp = OAuth.GenerateTimeStamp();
                            nonce = OAuth.GenerateNonce();
                            OAuth.includeVersion = true;
                            signature = OAuth.GenerateSignature(URL_smgToken, consumerKey, consumerSecret, GlobalConstFile.RespToken_Smg, GlobalConstFile.RespSecret_Smg, "GET", timestamp, nonce, OAuthSignatureTypes.HMACSHA1,
                                out nURL_smgToken, out nNormalizedUrl_smgToken);
                            output = nURL_smgToken + "?" + nNormalizedUrl_smgToken + "&oauth_signature=" + OAuth.UrlEncode(signature);

                            //cll Url and get response
                            link = new Uri(output);
                            req = WebRequest.Create(link) as HttpWebRequest;
                            responsereply = req.GetResponse() as HttpWebResponse;
                            reader_smgToken = new StreamReader(responsereply.GetResponseStream());
                            result = reader_smgToken.ReadToEnd();
                            reader_smgToken.Close();

                            // A response containing "fail" anywhere is treated as an invalid
                            // token; any other response is parsed as XML.
                            if (!result.Contains("fail"))
                            {
                                XmlDocument doc = new XmlDocument();
                                doc.LoadXml(result);
                                // Json.NET turns XML attributes into properties prefixed with "@",
                                // which is why the id and name are read as "@id" and "@Name".
                                string results_doc = JsonConvert.SerializeXmlNode(doc);
                                JObject jsonResponse_checkAccessToken = JObject.Parse(results_doc);

                                GlobalConstFile.Smugmug_User_ID = jsonResponse_checkAccessToken["rsp"]["Auth"]["User"]["@id"].ToString();
                                GlobalConstFile.Smugmug_User_Name = jsonResponse_checkAccessToken["rsp"]["Auth"]["User"]["@Name"].ToString();

                                // Duplicate check by SmugMug user id, so connecting the same
                                // account twice shows "Account already added." and changes
                                // nothing.
                                bool checkPresenceOrNot = GlobalConstFile.checkFolderOrAccountExist("", "account", GlobalConstFile.Smugmug_User_ID);

                                if (!checkPresenceOrNot)
                                {
                                    // The new account is stored locally, then sent to the backend,
                                    // then reported with the account-connected tag. After that the
                                    // label, the folder panel and the album list are refreshed.
                                    GlobalConstFile.addFolderOrAccountDetailsIntoDB("account", GlobalConstFile.Smugmug_User_Name, "", GlobalConstFile.Smugmug_User_ID, GlobalConstFile.RespToken_Smg, GlobalConstFile.RespSecret_Smg, false);
                                    //updating in Main UploaderDB anytime if added an account
                                    GlobalConstFile.updateAccountInfoInMainDB(GlobalConstFile.SmugmugUploader_UserEmail, GlobalConstFile.Smugmug_User_Name, GlobalConstFile.Smugmug_User_ID, GlobalConstFile.RespToken_Smg, GlobalConstFile.RespSecret_Smg);

                                    ///-------API call for account adding------------------
                                    JObject resp_pushNurture = GlobalConstFile.NurturePush(GlobalConstFile.SmugmugUploader_UserEmail, GlobalConstFile.tag_accountConnected);
                                    ///---------------------------//

                                    AddNewAccountToList(GlobalConstFile.Smugmug_User_Name, "");
                                    GetAddedFolders_exist("folder");
                                    loadSmugmugAlbum_ToChoose();
                                }
                                else
                                {
                                    MessageBox.Show("Account already added.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                                }
                            }
                            else
                            {
                                // Shown from the worker thread when the access-token check fails.
                                MessageBox.Show("Token invalid/expired.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                            }

                            #endregion
                        }
                    }
                    catch (Exception exdd)
                    { }
                }

                // found is set only when the callback address was seen in some window during this
                // pass.
                if (!found)
                {
                    //the browser has not reached the callback yet: look again in a second
                    Thread.Sleep(1000);
                    // The poll ends only when the callback has been handled, when no iexplore
                    // process remains (the early return above), or when an exception escapes the
                    // loop.
                    getRequired();
                }
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// method_AuthenticateSmugmug Authicate  user
        /// </summary>
        public void AuthenticateSmugmug()
        {
            // Runs the first OAuth steps for SmugMug: it gets a request token, stores it in
            // RespToken_Smg and RespSecret_Smg, and opens the signed authorise URL in a new
            // browser window. It then blocks in getRequired until the browser shows the callback.
            // It overwrites any token held before, and when the response lacks either key it stops
            // without any message.
            try
            {
                string nURL_smgToken, nNormalizedUrl_smgToken;
                OAuth.OAuthBase OAuth = new OAuth.OAuthBase();

                try
                {
                    // get request token
                    Uri URL_smgToken = new Uri(System.Configuration.ConfigurationManager.AppSettings["smugmugOAuthAddress"] + "getRequestToken.mg");
                    string timestamp_smgToken = OAuth.GenerateTimeStamp();
                    string nonce_smgToken = OAuth.GenerateNonce();
                    OAuth.includeVersion = true;
                    // The request-token call is signed with empty token and secret, because no
                    // user token exists yet at this step.
                    string signature_smgToken = OAuth.GenerateSignature(URL_smgToken, GlobalConstFile.Smugmug_CONSUMER_KEY, GlobalConstFile.Smugmug_CONSUMER_SECRET, "", "", "GET", timestamp_smgToken, nonce_smgToken, OAuthSignatureTypes.HMACSHA1,
                        out nURL_smgToken, out nNormalizedUrl_smgToken);
                    String output_smgToken = nURL_smgToken + "?" + nNormalizedUrl_smgToken + "&oauth_signature=" + OAuth.UrlEncode(signature_smgToken);

                    //cll Url and get response

                    Uri link_smgToken = new Uri(output_smgToken);
                    HttpWebRequest req_smgToken = WebRequest.Create(link_smgToken) as HttpWebRequest;
                    HttpWebResponse responsereply_smgToken = req_smgToken.GetResponse() as HttpWebResponse;
                    StreamReader reader_smgToken = new StreamReader(responsereply_smgToken.GetResponseStream());
                    string result_smgToken = reader_smgToken.ReadToEnd();
                    reader_smgToken.Close();

                    //Dont proceed unless token and secret exxtracted
                    if (result_smgToken.Contains("oauth_token=") && result_smgToken.Contains("oauth_token_secret="))
                    {
                        // Same positional split as in getRequired: the first '&' part is the token
                        // and the second is the secret.
                        GlobalConstFile.RespToken_Smg = result_smgToken.Split('&')[0].Replace("oauth_token=", "");
                        GlobalConstFile.RespSecret_Smg = result_smgToken.Split('&')[1].Replace("oauth_token_secret=", "");

                        //launch browser login
                        URL_smgToken = new Uri(System.Configuration.ConfigurationManager.AppSettings["smugmugOAuthAddress"] + "authorize.mg?Access=Full&Permissions=Modify");
                        timestamp_smgToken = OAuth.GenerateTimeStamp();
                        nonce_smgToken = OAuth.GenerateNonce();
                        OAuth.includeVersion = true;
                        // The authorise URL asks for full access with modify permission and is
                        // signed with the request token just received.
                        signature_smgToken = OAuth.GenerateSignature(URL_smgToken, GlobalConstFile.Smugmug_CONSUMER_KEY, GlobalConstFile.Smugmug_CONSUMER_SECRET, GlobalConstFile.RespToken_Smg, GlobalConstFile.RespSecret_Smg, "GET", timestamp_smgToken, nonce_smgToken, OAuthSignatureTypes.HMACSHA1,
                            out nURL_smgToken, out nNormalizedUrl_smgToken);
                        output_smgToken = nURL_smgToken + "?" + nNormalizedUrl_smgToken + "&oauth_signature=" + OAuth.UrlEncode(signature_smgToken);
                        link_smgToken = new Uri(output_smgToken);

                        Process myProcess = new Process();
                        myProcess.StartInfo.FileName = "iexplore.exe";
                        // The browser gets the signed URL and " --new-window" as its command line.
                        myProcess.StartInfo.Arguments = link_smgToken.ToString() + " --new-window";
                        myProcess.Start();
                        // Blocks this thread, polling once a second, until the callback page
                        // appears or the browser is gone.
                        getRequired();
                    }
                }
                catch (Exception exxx)
                {
                }
            }
            catch (Exception ex)
            {
            }
        }

        public void insertSubFoldersIntoDb(string subFolderPath, string parentPath)
        {
            try
            {
                #region INSERT SUB_FOLDER INTO DB


                // Inserts one (subfolder, parent, user) row unless that exact triple already
                // exists, so walking the same tree twice adds no duplicates. All three values are
                // quote-escaped.
                string getQuery_fromSubFolders = "select fullPathSubFolder from subFolderPath where fullPathSubFolder='" + subFolderPath.Replace("'", "''") + "' and parentFolderAdded='" + parentPath.Replace("'", "''") + "' and appUserEmail='" + escapeSql(GlobalConstFile.SmugmugUploader_UserEmail) + "'";
                object objgetQuery_fromSubFolders = pbmSqliteHelper.scalarQuery(getQuery_fromSubFolders);
                // A null scalar means the triple is not stored yet.
                if (objgetQuery_fromSubFolders == null)
                {
                    DirectoryInfo dirInfo = Directory.GetParent(subFolderPath);
                    string insertQuery_fromFolders = "INSERT INTO subFolderPath (fullPathSubFolder, parentFolderAdded,appUserEmail) VALUES ('" + subFolderPath.Replace("'", "''") + "','" + parentPath.Replace("'", "''") + "','" + escapeSql(GlobalConstFile.SmugmugUploader_UserEmail) + "')";
                    int k = pbmSqliteHelper.insertDeleteUpdateQuery(insertQuery_fromFolders);
                }
                else
                {

                }
                #endregion
            }
            catch (Exception eee)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(eee.ToString());
            }
        }
        /// <summary>
        /// method_LoadSubDirs gets all the subfolder
        /// </summary>
        /// <param name="dir"></param>
        /// <param name="listOfSubFolders"></param>
        /// <returns></returns>
        public void LoadSubDirs(string dir, List<string> listOfSubFolders, string parentFolderPath)
        {
            // Depth-first walk: it records the folder in the list and the database, then recurses
            // into each child. For a root R holding A, which holds B, the call for A adds A and
            // then A\B. Every level records the same top folder as its parent.
            listOfSubFolders.Add(dir);
            insertSubFoldersIntoDb(dir, parentFolderPath);
            // An exception here (for example access denied) is not caught in this method. It stops
            // the rest of the walk, leaving earlier rows in place, and reaches the caller's catch.
            string[] subdirectoryEntries = Directory.GetDirectories(dir);
            foreach (string subdirectory in subdirectoryEntries)
            {
                // The chosen top folder is passed down unchanged, so every nested row points to
                // the folder the user picked.
                LoadSubDirs(subdirectory, listOfSubFolders, parentFolderPath);
            }
        }
        #region method_img_ChooseYourFolderMAIN_MouseLeftButtonDown
        /// <summary>
        /// method_img_ChooseYourFolderMAIN_MouseLeftButtonDown
        /// </summary>
        private void img_ChooseYourFolderMAIN_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Adds a folder from the main screen, with its subfolders if the user asks, then opens
            // the destination window for it. Adding is refused while an upload is running, and a
            // folder already stored shows "Folder already added.".
            try
            {

                // Same running-upload test as the account handlers.
                if (GlobalConstFile.bgws.Count != 0 && GlobalConstFile.startClicked)
                {
                    MessageBox.Show("Upload is running.If you want to add more folders then please pause curent upload process and add new folders.", "Upload is running", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                System.Windows.Forms.FolderBrowserDialog folderBrowseDialog = new System.Windows.Forms.FolderBrowserDialog();

                // Only OK continues; cancelling the folder dialog does nothing.
                if (folderBrowseDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    DirectoryInfo directoryInfo_forFolderName = new DirectoryInfo(folderBrowseDialog.SelectedPath);

                    List<string> listOfSubFolders = new List<string>();
                    listOfSubFolders.Add(folderBrowseDialog.SelectedPath);

                    // Yes stores the folder with its subfolder flag set and records every
                    // subfolder. No stores only the folder.
                    MessageBoxResult mBoxResult = MessageBox.Show("Would you like to add sub-folders too for the upload?", "Add sub-folders", MessageBoxButton.YesNo, MessageBoxImage.Question);

                    if (mBoxResult == MessageBoxResult.Yes)
                    {
                        #region EntryFolderSub
                        #region Insert Folder Into DB

                        // With subfolders the duplicate check comes first, because the subfolder
                        // walk must not run for a folder that is already stored.
                        if (!GlobalConstFile.checkFolderOrAccountExist(folderBrowseDialog.SelectedPath, "folder", ""))
                        {
                            // The display name is the last path segment of the chosen folder, and
                            // the last argument true marks it as including subfolders.
                            GlobalConstFile.addFolderOrAccountDetailsIntoDB("folder", directoryInfo_forFolderName.Name, folderBrowseDialog.SelectedPath, "", "", "", true);

                            #region GetSubFolders
                            // Only the direct children are listed here; LoadSubDirs goes deeper
                            // from each one.
                            string[] subdirectoryEntries = Directory.GetDirectories(folderBrowseDialog.SelectedPath);
                            foreach (string subdirectory in subdirectoryEntries)
                            {
                                LoadSubDirs(subdirectory, listOfSubFolders, folderBrowseDialog.SelectedPath);
                            }
                            #endregion
                            GetAddedFolders_exist("folder");
                        }
                        else
                        {
                            MessageBox.Show("Folder already added.");
                            return;
                        }


                        #endregion


                        #endregion
                    }
                    else
                    {
                        #region Insert Folder Into DB
                        // Without subfolders the add call's own result is used: false is read as
                        // "already added".
                        if (GlobalConstFile.addFolderOrAccountDetailsIntoDB("folder", directoryInfo_forFolderName.Name, folderBrowseDialog.SelectedPath, "", "", "", false))
                        {
                            //debug-----------------
                            if (!bgw_putIntoLogEntries.IsBusy)
                                bgw_putIntoLogEntries.RunWorkerAsync(GlobalConstFile.SmugmugUploader_UserEmail + " Main - folder added " + DateTime.Now);
                            //------------------------------------
                            GetAddedFolders_exist("folder");
                        }
                        else
                        {
                            MessageBox.Show("Folder already added.");
                            return;
                        }
                        #endregion
                    }

                    // The destination dialog opens for every folder added through either branch; a
                    // duplicate returns before reaching it.
                    DestinationWindow dest = new DestinationWindow(directoryInfo_forFolderName.Name, folderBrowseDialog.SelectedPath, this);
                    dest.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
        }
        #endregion
        #region Event Listeners
        /// <summary>
        /// Hyperlink_emailUs open email with fixed subject
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void hyperlink_emailUs_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // The link's address is handed to the shell to open, and Handled stops the
                // hyperlink's own navigation.
                Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
                e.Handled = true;
            }
            catch (Exception exc)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(exc.ToString());
            }
        }

        private void img_LoginWithGoogle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                //debug-----------------
                if (!bgw_putIntoLogEntries.IsBusy)
                    bgw_putIntoLogEntries.RunWorkerAsync(GlobalConstFile.SmugmugUploader_UserEmail + " login with google clicked " + DateTime.Now);
                //------------------------------------
                SmugmugUploader.GoogleLogin.GoogleBrowser objGoogleBrowser = new GoogleLogin.GoogleBrowser(this);
                // Logs the click and opens the Google sign-in window modally, passing this window
                // to it.
                objGoogleBrowser.GoogleAuthentication();
                objGoogleBrowser.ShowDialog();
            }
            catch (Exception ex2)
            {
            }
        }

        private void img_LoginWithFacebook_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                //debug-----------------
                if (!bgw_putIntoLogEntries.IsBusy)
                    bgw_putIntoLogEntries.RunWorkerAsync(GlobalConstFile.SmugmugUploader_UserEmail + " login with facebook clicked " + DateTime.Now);
                //------------------------------------
                SmugmugUploader.FacebookLogin.FacebookBrowser objFacebookBrowser = new SmugmugUploader.FacebookLogin.FacebookBrowser(this);
                // Logs the click and opens the Facebook sign-in window modally, passing this
                // window to it.
                objFacebookBrowser.AuthenticateFacebook();
                objFacebookBrowser.ShowDialog();
            }
            catch (Exception ex)
            {
            }
        }
        private void img_ConnectFlickrAccountStart_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                //debug-----------------
                if (!bgw_putIntoLogEntries.IsBusy)
                    bgw_putIntoLogEntries.RunWorkerAsync(GlobalConstFile.SmugmugUploader_UserEmail + " Connect smugmgu account at start cliked " + DateTime.Now);
                //------------------------------------
                if (!CheckAlreadyOneAccountConnected())
                {
                    // First-run connect: the in-app SmugMug browser opens in "new" mode, only when
                    // no account is stored yet.
                    SmugmugBrowser objSmugmugBrowser = new SmugmugBrowser(this, "new");
                    objSmugmugBrowser.AuthenticateSmugmug();
                    // Show is non-modal here, unlike the modal ShowDialog used by
                    // btn_AddNewSmugmugAccount_Click.
                    objSmugmugBrowser.Show();
                }
                else
                {

                    MessageBox.Show("You have already connected a Smugmug account.To Connect other one please remove previous connceted account.", "Connect account", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
        }

        public bool performQuotaFunc()
        {
            // Quota check with a dialog. For a free plan whose used count is equal to or above the
            // quota, it asks the user to upgrade, opens the upgrade page on Yes, sets informedUser
            // either way and refreshes the counts. It returns true only in that case. With a quota
            // of 500, a count of 500 or 612 returns true and 499 returns false.
            bool flag_return = false;
            try
            {
                ///---------------------------------
                int totalFilesBackedUp = checkIfFreeQuotaExceedsNEW();
                // Both operands of & are evaluated, so checkIfFreeQuotaExceedsNEW has already run
                // in either case. When the quota could not be loaded it is 0, so a free user with
                // any count at or above 0 is treated as over quota.
                if (GlobalConstFile.userCurrentPlan.ToUpper() == "FREE" & totalFilesBackedUp == GlobalConstFile.freeUserQuota)
                {
                    // true tells the caller the quota is used up, whatever the user answers in the
                    // dialog.
                    flag_return = true;
                    MessageBoxResult mBoxResult = MessageBox.Show("You have exhausted the free quota of photos & videos uploads. Please Upgrade to Premium for Unlimited uploads. Would you like to Upgrade?", "Mambo Premium", MessageBoxButton.YesNo, MessageBoxImage.Question);

                    if (mBoxResult == MessageBoxResult.Yes)
                    {
                        // informedUser is set on both answers, so the flag only records that the
                        // dialog was shown.
                        GlobalConstFile.informedUser = true;
                        Process.Start("https://www.photobackup.example/loginuser/" + GlobalConstFile.AffiliateCode + "-S");
                        if (!bgw_updateCountInMain.IsBusy)
                            bgw_updateCountInMain.RunWorkerAsync();
                    }
                    else
                    {
                        GlobalConstFile.informedUser = true;
                        if (!bgw_updateCountInMain.IsBusy)
                            bgw_updateCountInMain.RunWorkerAsync();
                    }
                }
                else if (GlobalConstFile.userCurrentPlan.ToUpper() == "FREE" & totalFilesBackedUp > GlobalConstFile.freeUserQuota)
                {
                    // Above the quota is handled exactly like equal to it; only the scheme of the
                    // upgrade link differs.
                    flag_return = true;
                    MessageBoxResult mBoxResult = MessageBox.Show("You have exhausted the free quota of photos & videos uploads. Please Upgrade to Premium for Unlimited uploads. Would you like to Upgrade?", "Mambo Premium", MessageBoxButton.YesNo, MessageBoxImage.Question);

                    if (mBoxResult == MessageBoxResult.Yes)
                    {
                        GlobalConstFile.informedUser = true;
                        Process.Start("http://www.photobackup.example/loginuser/" + GlobalConstFile.AffiliateCode + "-S");
                        if (!bgw_updateCountInMain.IsBusy)
                            bgw_updateCountInMain.RunWorkerAsync();
                    }
                    else
                    {
                        GlobalConstFile.informedUser = true;
                        if (!bgw_updateCountInMain.IsBusy)
                            bgw_updateCountInMain.RunWorkerAsync();
                    }
                }
                ///--------------------------------

                return flag_return;
            }
            catch (Exception exxx)
            {
                return flag_return;
            }
        }

        #region bgw_updateCountInMain
        private void bgw_updateCountInMain_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Refreshes the remote per-service counts. Errors are swallowed.
                GlobalConstFile.getFlickrSmugmugOrganizerCount();
            }
            catch (Exception exc)
            {
            }
        }
        private void bgw_updateCountInMain_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

        }
        #endregion

        public int checkIfFreeQuotaExceeds()
        {
            int picCount = 0;

            try
            {
                // Reads monthly_quota_smugmug_windows from the account details endpoint. A
                // non-success status leaves the count at 0.
                string queryQuotaWebResponse = GlobalConstFile.NewAPICall(GlobalConstFile.GetUploaderAccountDetails, "GET");

                JObject jsonQuotaResponse = JObject.Parse(queryQuotaWebResponse);
                if (jsonQuotaResponse["status"].ToString().ToUpper().Equals("SUCCESS"))
                {
                    picCount = Convert.ToInt32(jsonQuotaResponse["data"]["monthly_quota_smugmug_windows"].ToString());
                }

                // A count of exactly 500 sends the limit-reached tag. Any other value, including
                // 501, sends nothing.
                if (picCount == 500)
                {
                    ///-------API call for quota exceeds------------------
                    JObject resp_pushNurture = GlobalConstFile.NurturePush(GlobalConstFile.SmugmugUploader_UserEmail, GlobalConstFile.tag_limitReached);
                    ///---------------------------//
                }
                return picCount;
            }
            catch (Exception exvv)
            {
                // Any failure returns 0, which callers cannot tell apart from a real count of 0.
                return 0;
            }
        }

        public bool performQuotaFunc(string source)
        {
            bool flag_return = false;
            int totalFilesBackedUp;
            try
            {
                ///---------------------------------
                totalFilesBackedUp = checkIfFreeQuotaExceedsNEW();
                // Same test as the dialog version, but here the quota grid is shown instead of a
                // dialog. source "close" in any case skips the count refresh, and any other
                // source, such as "upload" at sign-in, starts it. It returns true when the free
                // quota is used up.
                if (GlobalConstFile.userCurrentPlan.ToUpper() == "FREE" & totalFilesBackedUp == GlobalConstFile.freeUserQuota)
                {
                    flag_return = true;

                    //debug-----------------
                    if (!bgw_putIntoLogEntries.IsBusy)
                        bgw_putIntoLogEntries.RunWorkerAsync(GlobalConstFile.SmugmugUploader_UserEmail + " Quota over " + DateTime.Now);
                    //------------------------------------


                    App.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // The quota grid is shown on the UI thread, because this method also runs
                        // from the help-close worker.
                        grid_showQuotaExpireInfo.Visibility = System.Windows.Visibility.Visible;
                    }));

                    // A close-grid caller already runs in the background, so no extra count
                    // refresh is started for it.
                    if (source.ToUpper() != "CLOSE")
                    {
                        if (!bgw_updateCountInMain.IsBusy)
                            bgw_updateCountInMain.RunWorkerAsync();
                    }
                }
                else if (GlobalConstFile.userCurrentPlan.ToUpper() == "FREE" & totalFilesBackedUp > GlobalConstFile.freeUserQuota)
                {
                    flag_return = true;
                    //debug-----------------
                    if (!bgw_putIntoLogEntries.IsBusy)
                        bgw_putIntoLogEntries.RunWorkerAsync(GlobalConstFile.SmugmugUploader_UserEmail + " Quota over " + DateTime.Now);
                    //------------------------------------


                    App.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        grid_showQuotaExpireInfo.Visibility = System.Windows.Visibility.Visible;
                    }));

                    if (source.ToUpper() != "CLOSE")
                    {
                        if (!bgw_updateCountInMain.IsBusy)
                            bgw_updateCountInMain.RunWorkerAsync();
                    }
                }
                ///--------------------------------

                return flag_return;
            }
            catch (Exception exxx)
            {
                return flag_return;
            }
        }

        private void img_ChooseFolderStart_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // First-run folder choice. It reports "folder added" in the background, stores the
                // folder with or without its subfolders, switches to the main grid and opens the
                // destination window. Unlike the main-screen handler it does not check for a
                // running upload.
                System.Windows.Forms.FolderBrowserDialog folderBrowseDialog = new System.Windows.Forms.FolderBrowserDialog();
                if (folderBrowseDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    DirectoryInfo directoryInfo_forFolderName = new DirectoryInfo(folderBrowseDialog.SelectedPath);

                    List<string> listOfSubFolders = new List<string>();
                    listOfSubFolders.Add(folderBrowseDialog.SelectedPath);

                    // The folder-added tag is sent as soon as a folder is picked, before the
                    // subfolder question or the duplicate check.
                    if (!bgw_pushNurture.IsBusy)
                        bgw_pushNurture.RunWorkerAsync();

                    MessageBoxResult mBoxResult = MessageBox.Show("Would you like to add sub-folders too for the upload?", "Add sub-folders", MessageBoxButton.YesNo, MessageBoxImage.Question);

                    if (mBoxResult == MessageBoxResult.Yes)
                    {
                        #region EntryFolderSub
                        #region Insert Folder Into DB
                        // Duplicate check before the subfolder walk, as in the main-screen
                        // handler.
                        if (!GlobalConstFile.checkFolderOrAccountExist(folderBrowseDialog.SelectedPath, "folder", ""))
                        {
                            //debug-----------------
                            if (!bgw_putIntoLogEntries.IsBusy)
                                bgw_putIntoLogEntries.RunWorkerAsync(GlobalConstFile.SmugmugUploader_UserEmail + " Start- folder added with sub-folders " + DateTime.Now);
                            //------------------------------------

                            GlobalConstFile.addFolderOrAccountDetailsIntoDB("folder", directoryInfo_forFolderName.Name, folderBrowseDialog.SelectedPath, "", "", "", true);



                            #region GetSubFolders
                            string[] subdirectoryEntries = Directory.GetDirectories(folderBrowseDialog.SelectedPath);
                            foreach (string subdirectory in subdirectoryEntries)
                            {
                                LoadSubDirs(subdirectory, listOfSubFolders, folderBrowseDialog.SelectedPath);
                            }
                            #endregion
                            GetAddedFolders_exist("folder");
                        }
                        else
                        {
                            MessageBox.Show("Folder already added.");
                            return;
                        }
                        #endregion



                        #endregion
                    }
                    else
                    {
                        #region Insert Folder Into DB
                        // The add call's false result is read as "already added", and the method
                        // returns before the main grid is shown.
                        if (GlobalConstFile.addFolderOrAccountDetailsIntoDB("folder", directoryInfo_forFolderName.Name, folderBrowseDialog.SelectedPath, "", "", "", false))
                        {
                            //debug-----------------
                            if (!bgw_putIntoLogEntries.IsBusy)
                                bgw_putIntoLogEntries.RunWorkerAsync(GlobalConstFile.SmugmugUploader_UserEmail + " Start - folder added " + DateTime.Now);
                            //------------------------------------
                            GetAddedFolders_exist("folder");
                        }
                        else
                        {
                            MessageBox.Show("Folder already added.");
                            return;
                        }
                        #endregion
                    }

                    // Switches from the start screen to the main grid and marks it as reached, so
                    // the close handlers return here later.
                    AllNewGridCollapse();
                    grid_MainWorking.Visibility = Visibility.Visible;
                    grid_TopMost.Visibility = Visibility.Visible;
                    GlobalConstFile.reachedMainWorkingGrid = true;



                    // The destination dialog opens modally for the folder just added.
                    DestinationWindow dest = new DestinationWindow(directoryInfo_forFolderName.Name, folderBrowseDialog.SelectedPath, this);
                    dest.ShowDialog();
                }

            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// onWndClosing of Mainwindow
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // Cancelling the close keeps the process running. The window is only minimised and
                // removed from the taskbar, and the tray icon brings it back.
                e.Cancel = true;
                // The this.Close() calls in the update paths also end here. The
                // Application.Current.Shutdown that follows them is what ends the process.
                WindowState = WindowState.Minimized;
                ShowInTaskbar = false;
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
        }


        /// <summary>
        /// img_CloseMyAccunt_MouseLeftButtonDown
        /// </summary>
        private void img_CloseMyAccunt_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                App.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // Closing an overlay goes back to the main grid once it has been reached.
                        // Otherwise the saved-login check runs again to decide between the main
                        // grid and the login grid.
                        if (GlobalConstFile.reachedMainWorkingGrid)
                        {
                            this.AllNewGridCollapse();
                            grid_TopMost.Visibility = Visibility.Visible;
                            grid_MainWorking.Visibility = Visibility.Visible;

                            // The quota check runs inside the dispatcher block, so its network
                            // call happens on the UI thread.
                            performQuotaFunc("close");

                            GlobalConstFile.reachedMainWorkingGrid = true;
                        }
                        else
                        {
                            this.AllNewGridCollapse();
                            // Runs the restore-login sequence synchronously on the UI thread. Its
                            // inner Dispatcher.Invoke calls run inline there.
                            CheckLoginStateInCurrentMachine();
                        }
                    }));
            }
            catch (Exception exdd)
            {
            }
        }

        private void bgw_closeHelp_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The argument is passed on unchanged as performQuotaFunc's source; "close" skips
                // the extra count refresh.
                string close = e.Argument.ToString();
                this.performQuotaFunc(close);
            }
            catch (Exception exc)
            {
            }
        }

        private void bgw_closeHelp_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

        }
        private void img_CloseHelp_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A fresh worker is created on each click and wired before the grid switch. The
                // quota check is started after the switch.
                bgw_closeHelp = new BackgroundWorker();
                bgw_closeHelp.DoWork += new DoWorkEventHandler(bgw_closeHelp_DoWork);
                bgw_closeHelp.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_closeHelp_RunWorkerCompleted);


                App.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        if (GlobalConstFile.reachedMainWorkingGrid)
                        {
                            this.AllNewGridCollapse();
                            grid_TopMost.Visibility = Visibility.Visible;
                            grid_MainWorking.Visibility = Visibility.Visible;

                            GlobalConstFile.reachedMainWorkingGrid = true;


                        }
                        else
                        {
                            this.AllNewGridCollapse();
                            CheckLoginStateInCurrentMachine();
                        }
                    }));

                // The quota check runs in the background after the grids change, so the grid
                // switch does not wait for the network.
                if (!bgw_closeHelp.IsBusy)
                    bgw_closeHelp.RunWorkerAsync("close");
            }
            catch (Exception exdd)
            {
            }
        }

        private void HyperLink_MyAccount_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                // Opens the account page in the default browser; the path is built from
                // AffiliateCode with "-S" appended.
                Process.Start("http://www.photobackup.example/loginuser/" + GlobalConstFile.AffiliateCode + "-S");
                //debug-----------------
                if (!bgw_putIntoLogEntries.IsBusy)
                    bgw_putIntoLogEntries.RunWorkerAsync(GlobalConstFile.SmugmugUploader_UserEmail + " My account clicked " + DateTime.Now);
                //------------------------------------
            }
            catch (Exception exxsd)
            {
            }

        }

        private void img_SmugmugMainLogo_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The logo click does the same as closing help: it returns to the right grid and
                // then checks the quota in the background.
                bgw_closeHelp = new BackgroundWorker();
                bgw_closeHelp.DoWork += new DoWorkEventHandler(bgw_closeHelp_DoWork);
                bgw_closeHelp.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_closeHelp_RunWorkerCompleted);


                App.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        if (GlobalConstFile.reachedMainWorkingGrid)
                        {
                            this.AllNewGridCollapse();
                            grid_TopMost.Visibility = Visibility.Visible;
                            grid_MainWorking.Visibility = Visibility.Visible;

                            GlobalConstFile.reachedMainWorkingGrid = true;


                        }
                        else
                        {
                            this.AllNewGridCollapse();
                            CheckLoginStateInCurrentMachine();
                        }
                    }));

                if (!bgw_closeHelp.IsBusy)
                    bgw_closeHelp.RunWorkerAsync("close");
            }
            catch (Exception exdd)
            {
            }
        }

        private void HyperLink_HelpCenter_Click(object sender, RoutedEventArgs e)
        {
            //debug-----------------
            if (!bgw_putIntoLogEntries.IsBusy)
                bgw_putIntoLogEntries.RunWorkerAsync(GlobalConstFile.SmugmugUploader_UserEmail + " Help clicked " + DateTime.Now);
            //------------------------------------
            App.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // The help grid is shown with the top bar over collapsed other grids. The
                    // close-help or logo handlers bring the user back.
                    AllNewGridCollapse();
                    grid_Help.Visibility = Visibility.Visible;
                    grid_TopMost.Visibility = Visibility.Visible;
                }));
        }

        /// <summary>
        /// GoPremium
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HyperLink_GoPremium_Click(object sender, RoutedEventArgs e)
        {
            // Logs the click and opens the upgrade page built from AffiliateCode; failures are
            // swallowed.
            try
            {
                //debug-----------------
                if (!bgw_putIntoLogEntries.IsBusy)
                    bgw_putIntoLogEntries.RunWorkerAsync(GlobalConstFile.SmugmugUploader_UserEmail + " Go Premium link clicked " + DateTime.Now);
                //------------------------------------
                Process.Start("http://www.photobackup.example/loginuser/" + GlobalConstFile.AffiliateCode + "-S");
            }
            catch (Exception exc)
            {
            }
        }

        private void HyperLink_GoPremium_grid_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //debug-----------------
                if (!bgw_putIntoLogEntries.IsBusy)
                    bgw_putIntoLogEntries.RunWorkerAsync(GlobalConstFile.SmugmugUploader_UserEmail + " Go Premium Grid clicked " + DateTime.Now);
                //------------------------------------
                Process.Start("http://www.photobackup.example/loginuser/" + GlobalConstFile.AffiliateCode + "-S");
            }
            catch (Exception exc)
            {
            }
        }
        #endregion
        #region Register_Login


        private bool validateRegistration(string email, string pwd, string cnPwd)
        {

            // Checks run in order (email format, matching passwords, length) and the first failure
            // sets the message and returns false. It runs on the register worker, so the label is
            // set through the dispatcher.
            if (!GlobalConstFile.validateEmailAdd(email))
            {
                this.Dispatcher.Invoke((Action)(() =>
                {
                    lbl_ShowErrorMsg.Visibility = System.Windows.Visibility.Visible;
                    lbl_ShowErrorMsg.Content = "Invalid email address.";
                }));
                return false;
            }
            else if (pwd != cnPwd)
            {
                // The password and its confirmation are compared exactly, before trimming.
                this.Dispatcher.Invoke((Action)(() =>
                {
                    lbl_ShowErrorMsg.Visibility = System.Windows.Visibility.Visible;
                    lbl_ShowErrorMsg.Content = "Password should match.";
                }));
                return false;
            }
            else if (pwd.Trim().Length < 6 || pwd.Trim().Length > 40)
            {
                // Length is measured after trimming, and 6 to 40 characters pass. For example "
                // abc  " trims to 3 and fails, "abcdef" passes, and 41 characters fail.
                this.Dispatcher.Invoke((Action)(() =>
                {
                    lbl_ShowErrorMsg.Visibility = System.Windows.Visibility.Visible;
                    lbl_ShowErrorMsg.Content = "Password should be greater than 6 and less than 40 characters.";
                }));
                return false;
            }
            else
                return true;


        }

        #region bgw_register
        private void bgw_register_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                string email = "";
                string pwd = "";
                string cnpwd = "";

                // The input controls can only be read on the UI thread, so the values are copied
                // out through the dispatcher. The email is trimmed; the passwords are not.
                this.Dispatcher.Invoke((Action)(() =>
                    {
                        email = txb_registerEmail.Text.Trim();
                        pwd = txb_registerPwd.Password;
                        cnpwd = txb_registerConfPwd.Password;
                    }));

                // The previous error is hidden before validation, so only the current problem
                // shows.
                this.Dispatcher.Invoke((Action)(() =>
                {
                    lbl_ShowErrorMsg.Visibility = System.Windows.Visibility.Collapsed;
                }));

                // A failed validation ends the worker; validateRegistration has already shown the
                // reason.
                if (!validateRegistration(email,pwd,cnpwd))
                return;

                this.Dispatcher.Invoke((Action)(() =>
                    {
                        lbl_SigningUp.Visibility = System.Windows.Visibility.Visible;
                    }));

                // Registers the user on the backend with the email and password. The JSON result
                // decides what happens next.
                string strResponse_addUser = GlobalConstFile.insertNewUserIntoDB_UserTable(email,"","Windows","", pwd);
                JObject jsonResponse_addUser = JObject.Parse(strResponse_addUser);
                // The test looks for the text "status" anywhere in the serialised JSON, not for a
                // property. Without it the response is read as an error.
                if (jsonResponse_addUser.ToString().Contains("status"))
                {
                    if (jsonResponse_addUser["status"].ToString().ToUpper() == "SUCCESS")
                    {
                        // A new user's hash comes back under "user-hash", and the flow then
                        // continues exactly like a login.
                        GlobalConstFile.AffiliateCode = jsonResponse_addUser["user-hash"].ToString();
                        GetCallFromGoogleFacebookBrowser(email,pwd);
                    }
                }
                else
                {
                    // Only this exact error text shows "User already registered"; any other error
                    // leaves the form without a message.
                    if (jsonResponse_addUser["error"].ToString() == "User Already Exists. Please login!")
                    {
                        this.Dispatcher.Invoke((Action)(() =>
                            {
                                lbl_ShowErrorMsg.Visibility = System.Windows.Visibility.Visible;
                                lbl_ShowErrorMsg.Content = "User already registered";
                            }));
                    }
                }
            }
            catch (Exception exx)
            {
            }
        }
        private void bgw_register_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }
        #endregion
        #region bgw_login
        private void bgw_login_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                string email = "";
                string pwd = "";


                // Reads the email and password on the UI thread; the email is used as typed,
                // without trimming.
                this.Dispatcher.Invoke((Action)(() =>
                {
                    email = txb_loginEmail.Text;
                    pwd = txb_loginPwd.Password;
                    lbl_ShowErrorMsg.Visibility = System.Windows.Visibility.Collapsed;
                }));

                // An invalid email format gets the same "incorrect" message as a wrong password,
                // so the message does not say which part failed.
                if (GlobalConstFile.validateEmailAdd(email))
                {

                    this.Dispatcher.Invoke((Action)(() =>
                        {
                            lbl_SigningIn.Visibility = System.Windows.Visibility.Visible;
                        }));

                    string authenticateResult = GlobalConstFile.authenticateUser(email, pwd);
                    // An empty response means the server could not be reached, which shows a
                    // message box instead of the inline error.
                    if (authenticateResult != "")
                    {
                        JObject jsonResponse_login = JObject.Parse(authenticateResult);
                        try
                        {
                            if (jsonResponse_login["status"].ToString().ToUpper() == "SUCCESS")
                            {
                                // A SUCCESS status with an empty data object still counts as a
                                // failed login.
                                int user_userInfoCount = jsonResponse_login["data"].Count();

                                if (user_userInfoCount == 0)
                                {
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        lbl_ShowErrorMsg.Visibility = System.Windows.Visibility.Visible;
                                        lbl_ShowErrorMsg.Content = "Login email and/or password are incorrect. Please try again.";
                                        lbl_SigningIn.Visibility = System.Windows.Visibility.Collapsed;
                                    }));
                                }
                                else
                                {
                                    // The user hash becomes AffiliateCode, which the account,
                                    // premium and invite links use.
                                    GlobalConstFile.AffiliateCode = jsonResponse_login["data"]["user_hash"].ToString();
                                    GetCallFromGoogleFacebookBrowser(email, pwd);
                                }
                            }
                            else
                            {
                                this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        lbl_SigningIn.Visibility = System.Windows.Visibility.Collapsed;
                                        lbl_ShowErrorMsg.Visibility = System.Windows.Visibility.Visible;
                                        lbl_ShowErrorMsg.Content = "Login email and/or password are incorrect. Please try again.";
                                    }));
                            }
                        }
                        catch (Exception exxx)
                        {

                        }
                    }
                    else
                    {
                        // Shown from the worker thread; "signing in" stays visible after it.
                        MessageBox.Show("Unable to login due to server issue. Please try again after some time.");
                    }
                }
                else
                {
                    // Invalid email format path; "signing in" was never shown, so it is not hidden
                    // here.
                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        lbl_ShowErrorMsg.Visibility = System.Windows.Visibility.Visible;
                        lbl_ShowErrorMsg.Content = "Login email and/or password are incorrect. Please try again.";
                    }));
                }
            }
            catch (Exception exd)
            {
            }
        }
        private void bgw_login_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        #endregion
        private void img_Register_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The busy check keeps a double click or repeated Enter from starting a second
                // registration.
                if (!bgw_register.IsBusy)
                    bgw_register.RunWorkerAsync();
            }
            catch (Exception exc)
            {
            }
        }

        private void img_Login_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The busy check keeps repeated clicks or Enter presses from starting a second
                // login.
                if (!bgw_login.IsBusy)
                    bgw_login.RunWorkerAsync();

            }
            catch (Exception exc)
            {
            }
        }
        private void savePassword(string userid, string pwd)
        {
            try
            {
                // The update has no WHERE clause, so every userInfo row gets this email and
                // password. In the paths shown, a row is inserted only while the table is empty.
                string UpdateUser_query = "update userInfo set loginEmail ='" + escapeSql(userid) + "' , password ='" + escapeSql(protectPassword(pwd)) + "'";
                pbmSqliteHelper.insertDeleteUpdateQuery(UpdateUser_query);

            }
            catch (Exception exxx)
            {

            }
        }
        private void bgw_logout_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Refreshes the remote counts before the session data is cleared.
                GlobalConstFile.getFlickrSmugmugOrganizerCount();
            }
            catch (Exception exc)
            {
            }
        }

        private void bgw_logout_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        private void HyperLink_Logout_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // After confirmation, logout deletes every saved login, clears the form fields and
                // SmugMug state, resets the title and shows the login grid. Folder rows stay in
                // the database, keyed by the app user's email.
                MessageBoxResult mBoxResult = MessageBox.Show("Logout Mambo?", "Logout", MessageBoxButton.YesNo, MessageBoxImage.Question);

                if (mBoxResult == MessageBoxResult.Yes)
                {
                    if (!bgw_logout.IsBusy)
                        bgw_logout.RunWorkerAsync();

                    string query_Delete = "Delete from userInfo";
                    // With userInfo empty, the next start finds no saved login and shows the login
                    // grid.
                    int i = pbmSqliteHelper.insertDeleteUpdateQuery(query_Delete);
                    txb_loginEmail.Text = "";
                    txb_loginPwd.Password = "";
                    txb_registerEmail.Text = "";
                    txb_registerPwd.Password = "";
                    txb_registerConfPwd.Password = "";

                    String installVersion = System.Configuration.ConfigurationManager.AppSettings["installVersion"].ToString();
                    String buildVersion = System.Configuration.ConfigurationManager.AppSettings["buildVersion"].ToString();
                    string fullVersion = installVersion + "." + buildVersion;
                    // The title loses its plan label and keeps only the version.
                    this.Title = "Mambo [" + fullVersion + "]";

                    // The in-memory SmugMug identity and tokens are cleared, so no later call
                    // signs with the old account.
                    GlobalConstFile.Smugmug_User_Name = "";
                    GlobalConstFile.Smugmug_User_ID = "";
                    GlobalConstFile.RespToken_Smg = "";
                    GlobalConstFile.RespSecret_Smg = "";
                    // Hides everything, including any overlay, before the login grid is shown.
                    AllNewGridCollapse();
                    grid_MAINlogin.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    return;
                }
            }
            catch (Exception exccc)
            {
            }
        }


        private void txb_loginEmail_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the login fields acts like the login button. The handler ignores its sender
            // and event arguments, so nulls are passed.
            if (e.Key == Key.Return)
            {
                img_Login_MouseLeftButtonDown(null, null);
            }
        }

        private void txb_loginPwd_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                img_Login_MouseLeftButtonDown(null, null);
            }
        }

        private void txb_registerEmail_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                img_Register_MouseLeftButtonDown(null, null);
            }
        }

        private void txb_registerPwd_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                img_Register_MouseLeftButtonDown(null, null);
            }
        }

        private void txb_registerConfPwd_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                img_Register_MouseLeftButtonDown(null, null);
            }
        }

        #endregion

        private void hyperlink_forgotPwd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the password reset page in the default browser.
                Process.Start("https://www.photobackup.example/forgot-password");

            }
            catch (Exception exc)
            {
            }
        }

        #region Start Process
        #region startUploader
        private void startUploader()
        {
            // Starts an upload run. It creates and starts a new worker, tells GlobalConstFile the
            // process has started, then opens the _busy gate. The worker may already be waiting at
            // WaitOne when Set is called, which is why the gate is opened last.
            bgw_Upload = new BackgroundWorker();
            bgw_Upload.WorkerSupportsCancellation = true;
            bgw_Upload.WorkerReportsProgress = true;
            bgw_Upload.DoWork += new DoWorkEventHandler(DoWork);
            bgw_Upload.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WorkCompleted);
            // IsBusy is always false on the instance just created, so the worker is started on
            // every call.
            if (!bgw_Upload.IsBusy)
                bgw_Upload.RunWorkerAsync();
            // Marks the shared upload state as started before the gate lets DoWork go on.
            GlobalConstFile.startProcess();
            // Releases DoWork from WaitOne; the gate stays open until pauseUploader resets it.
            _busy.Set();
        }
        #endregion
        #region pauseUploader
        private void pauseUploader()
        {
            // Tells the shared upload state to pause first, then closes the gate.
            GlobalConstFile.pauseProcess();
            // With the gate closed, any upload worker started later waits at WaitOne until
            // startUploader opens it again.
            _busy.Reset();
        }
        #endregion
        #region resumeUploader
        private void resumeUploader()
        {
            // Resuming is the same as starting: a new worker and an open gate.
            startUploader();
        }
        #endregion
        #region DoWork
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            // Waits for the gate, then rebuilds the folder panel in "upload" mode from this worker
            // thread. If every folder of the user is paused, nothing will upload, so the button is
            // reset as at the end of an upload.
            _busy.WaitOne();

            //get added folders
            GetAddedFolders_exist("upload");

            //every folder paused: nothing to upload, end as an upload with nothing left does
            if (pbmSqliteHelper.scalarQuery("select id from folderAndAccountInfo where folderOrAccount='folder' and isPaused=0 and appUserEmail='" + escapeSql(GlobalConstFile.SmugmugUploader_UserEmail) + "'") == null)
                setUploadButton();
        }
        #endregion
        #region WorkCompleted
        private void WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }
        #endregion

        #region UploadTimeEvent
        /// <summary>
        /// Auto-upload tick on a pool thread. The timer is stopped while the tick is handled, so
        /// ticks never overlap. An upload is started only when the button shows the idle upload
        /// image, which means no upload is running. The finally block restarts the timer with the
        /// current interval, so a changed interval takes effect from the next tick.
        /// </summary>
        public void UploadTimeEvent(Object source, ElapsedEventArgs e)
        {
            try
            {
                try
                {
                    // Stopping first keeps a slow tick from overlapping the next one.
                    intervalTimer_upload.Enabled = false;
                    intervalTimer_upload.Stop();

                    try
                    {
                        // The button image is read and changed on the UI thread; this handler runs
                        // on a timer thread.
                        App.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            // The button's image source string is the upload state here: the
                            // upload image means idle and the pause image means uploading.
                            if (img_Upload.Source.ToString() == "pack://application:,,,/Mambouploader;component/Images/upload_btn.png")
                            {
                                //debug-----------------
                                if (!bgw_putIntoLogEntries.IsBusy)
                                    bgw_putIntoLogEntries.RunWorkerAsync(GlobalConstFile.SmugmugUploader_UserEmail + " Auto upload timer entered " + DateTime.Now);
                                //------------------------------------
                                scroll_OnlineAccountCollection.IsEnabled = false;
                                // The tick disables the folder list and starts the upload but
                                // leaves the button image as it is.
                                startUploader();
                            }
                        }));
                    }
                    catch (Exception eeee)
                    {
                    }
                }
                catch (Exception exc)
                {
                }
            }


            finally
            {
                // Runs even when the dispatcher call throws, so auto-upload keeps ticking after an
                // error.
                intervalTimer_upload.Enabled = true;
                // The interval is re-read on every tick, so a new value in autoSetTimeInterval is
                // used from the next period; for example 5 minutes gives 300,000 ms.
                intervalTimer_upload.Interval = 60000 * GlobalConstFile.autoIntervalTimeSet;
                intervalTimer_upload.Start();
            }
        }
        #endregion
        #endregion
        #region img_Upload_MouseLeftButtonDown
        private void img_Upload_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Upload needs both a stored SmugMug account and at least one folder row; each
                // missing piece gets its own message.
                if (!CheckAlreadyOneAccountConnected())
                {
                    MessageBox.Show("Please connect your SmugMug account.", "Add account", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                else if (!isFolderAssociated())
                {
                    MessageBox.Show("Please add folder to upload.", "Add folder", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                else
                {

                    // The image source decides the action: the upload image starts an upload and
                    // the pause image pauses one. A source matching neither does nothing.
                    if (img_Upload.Source.ToString() == "pack://application:,,,/Mambouploader;component/Images/upload_btn.png")
                    {
                        MessageBoxResult mBoxResult = MessageBox.Show("Start Uploading?", "Start Upload", MessageBoxButton.YesNo, MessageBoxImage.Question);

                        if (mBoxResult == MessageBoxResult.Yes)
                        {
                            //debug-----------------
                            if (!bgw_putIntoLogEntries.IsBusy)
                                bgw_putIntoLogEntries.RunWorkerAsync(GlobalConstFile.SmugmugUploader_UserEmail + " Upload clicked and started " + DateTime.Now);
                            //------------------------------------

                            img_Upload.Source = new BitmapImage(new Uri("pack://application:,,,/Mambouploader;component/Images/pause_btn.png"));
                            // The folder list is disabled while uploading, so folders cannot be
                            // changed during a run; pausing enables it again.
                            scroll_OnlineAccountCollection.IsEnabled = false;

                            //display the label
                            lbl_currentUploading.Visibility = System.Windows.Visibility.Visible;
                            lbl_currentUploading.Text = "Initializing upload.Please wait...";

                            // Starts the worker and opens the gate.
                            startUploader();
                        }
                        else
                        {
                            return;
                        }
                    }
                    else if (img_Upload.Source.ToString() == "pack://application:,,,/Mambouploader;component/Images/pause_btn.png")
                    {
                        // Pausing swaps the image back and shows "Upload Paused." before closing
                        // the gate.
                        MessageBoxResult mBoxResult = MessageBox.Show("Pause Uploading?", "Pause Upload", MessageBoxButton.YesNo, MessageBoxImage.Question);

                        if (mBoxResult == MessageBoxResult.Yes)
                        {
                            //debug-----------------
                            if (!bgw_putIntoLogEntries.IsBusy)
                                bgw_putIntoLogEntries.RunWorkerAsync(GlobalConstFile.SmugmugUploader_UserEmail + " Upload paused " + DateTime.Now);
                            //------------------------------------

                            img_Upload.Source = new BitmapImage(new Uri("pack://application:,,,/Mambouploader;component/Images/upload_btn.png"));
                            scroll_OnlineAccountCollection.IsEnabled = true;

                            App.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                //display the label
                                lbl_currentUploading.Visibility = System.Windows.Visibility.Visible;
                                lbl_currentUploading.Text = "Upload Paused.";
                            }));

                            // Closes the gate and marks the shared state paused.
                            pauseUploader();
                        }
                    }
                }
            }
            catch (Exception exxx)
            {
            }

        }
        #endregion

        #region Display_uploading_status
        /// <summary>
        /// updateCurrentUploadingFile
        /// </summary>
        /// <param name="file"></param>
        public void updateCurrentUploadingFile(string file)
        {
            try
            {
                // Shows the file name only while the start flag is set, so a late report after a
                // pause or stop does not overwrite the status text.
                if (GlobalConstFile.startClicked)
                {
                    App.Current.Dispatcher.Invoke(new Action(() =>
                    {

                        //display the label
                        lbl_currentUploading.Visibility = System.Windows.Visibility.Visible;
                        lbl_currentUploading.Text = "Uploading file: " + file;
                    }));
                }
            }
            catch (Exception ex)
            {
            }
        }

        public void GetTotalFileQueued(int count)
        {
            try
            {
                App.Current.Dispatcher.Invoke(new Action(() =>
                {
                }));
            }
            catch (Exception ex)
            {
            }
        }
        public void setUploadButton()
        {
            try
            {


                // The button is reset only when no upload worker is left in GlobalConstFile.bgws;
                // while any remain, this call changes nothing.
                if (GlobalConstFile.bgws.Count == 0)
                {
                    App.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        img_Upload.Source = new BitmapImage(new Uri("pack://application:,,,/Mambouploader;component/Images/upload_btn.png"));
                        scroll_OnlineAccountCollection.IsEnabled = true;

                        //display the label
                        lbl_currentUploading.Visibility = System.Windows.Visibility.Visible;
                        lbl_currentUploading.Text = "";
                        // Clearing the start flag is what the remove-account and add-folder
                        // handlers check to allow changes again.
                        GlobalConstFile.startClicked = false;
                    }));

                    // Runs after the dispatcher block, on the calling thread, to refresh the
                    // remote counts once the uploads are done.
                    GlobalConstFile.getFlickrSmugmugOrganizerCount();
                }
            }
            catch (Exception ex)
            {
            }
        }

        public void setUploadButtonPause()
        {
            try
            {
                App.Current.Dispatcher.Invoke(new Action(() =>
                {
                    //to handle only first if condition applied
                    if (img_Upload.Source.ToString() == "pack://application:,,,/Mambouploader;component/Images/upload_btn.png")
                    {
                        // Switches to the pause image only when the button is idle, so the later
                        // text update works whichever state the button was in.
                        img_Upload.Source = new BitmapImage(new Uri("pack://application:,,,/Mambouploader;component/Images/pause_btn.png"));
                    }
                    lbl_currentUploading.Visibility = System.Windows.Visibility.Visible;
                    lbl_currentUploading.Text = "Checking new files...";
                }));
            }
            catch (Exception ex)
            {
            }
        }

        #endregion

        #region bgw_pushNurture
        /// <summary>
        /// Sends the folder-added tag for the signed-in email; errors are swallowed.
        /// </summary>
        private void bgw_pushNurture_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                ///API call for folder adding------------------
                JObject resp_pushNurture = GlobalConstFile.NurturePush(GlobalConstFile.SmugmugUploader_UserEmail, GlobalConstFile.tag_folderAdded);
                ///---------------------------
            }
            catch (Exception exsd)
            {
            }
        }

        private void bgw_pushNurture_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        #endregion
        private void HyperLink_SetTime_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the upload interval dialog modally, with this window as its owner
                // argument.
                uploadInterval objSetTimeSchedule = new uploadInterval(this);
                objSetTimeSchedule.ShowDialog();
            }
            catch (Exception exc)
            {
            }


        }


        public int getFreeQuota(string email)
        {
            try
            {
                // Reads photo_max from the quota endpoint. Both a non-success status and an
                // exception give 0, which the quota checks then compare against.
                string WebResponse = GlobalConstFile.NewAPICall(GlobalConstFile.GetQuotaAllotedEndpoint, "GET");

                JObject jsonResponse = JObject.Parse(WebResponse);
                if (jsonResponse["status"].ToString().ToUpper().Equals("SUCCESS"))
                {
                    // The value is converted straight from the JSON token; a null token gives 0.
                    return Convert.ToInt32(jsonResponse["data"]["photo_max"]);
                }
                return 0;
            }
            catch (Exception ex)
            {
                return 0;
            }
        }


        public void updateCurrentUploadingFileForScreeShot(string file)
        {
            try
            {

                // Like updateCurrentUploadingFile, but it does not check the start flag, and it
                // sets the tooltip to the file text in case the label cuts it short.
                App.Current.Dispatcher.Invoke(new Action(() =>
                {
                    //display the label
                    lbl_currentUploading.Visibility = System.Windows.Visibility.Visible;
                    lbl_currentUploading.Text = "Uploading file: " + file;

                    lbl_currentUploading.ToolTip = file;
                }));

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// method_checkIfFreeQuotaExceeds
        /// </summary>
        public int checkIfFreeQuotaExceedsNEW()
        {
            // Reads photo_used from the quota endpoint as the backed-up count. The label, quota
            // grid and dialog checks all call this, so each of them triggers one network request.
            int userSelectedCount = 0;

            try
            {
                string queryWebResponse = GlobalConstFile.NewAPICall(GlobalConstFile.GetQuotaAllotedEndpoint, "GET");

                JObject jsonResponse = JObject.Parse(queryWebResponse);
                if (jsonResponse["status"].ToString().ToUpper().Equals("SUCCESS"))
                {
                    userSelectedCount = Convert.ToInt32(jsonResponse["data"]["photo_used"].ToString());
                }

                // Exactly 500 used sends the limit-reached tag. Each caller that sees 500 sends it
                // again, because nothing records that it was already sent.
                if (userSelectedCount == 500)
                {
                    ///-------API call for quota exceeds------------------
                    JObject resp_pushNurture = GlobalConstFile.NurturePush(GlobalConstFile.SmugmugUploader_UserEmail, GlobalConstFile.tag_limitReached);
                    ///---------------------------//
                }
                return userSelectedCount;
            }
            catch (Exception exxx)
            {
                // Any failure returns 0, so the labels show 0 and the quota checks see nothing
                // used.
                return 0;
            }
        }

        public void loadQuotaInfo(string email)
        {
            try
            {
                string WebResponse = GlobalConstFile.NewAPICall(GlobalConstFile.GetQuotaAllotedEndpoint, "GET");

                JObject jsonResponse = JObject.Parse(WebResponse);
                if (jsonResponse["status"].ToString().ToUpper() == "SUCCESS")
                {
                }
            }
            catch (Exception exxx)
            {
            }
        }

        private void HyperLink_Ambass_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A new worker is created on each open of the ambassador grid, and the share-link
                // handlers reuse it. It is started at once to count the "ambassadors" click.
                bgw_manageInviteClicks = new BackgroundWorker();
                bgw_manageInviteClicks.DoWork += new DoWorkEventHandler(bgw_manageInviteClicks_DoWork);
                bgw_manageInviteClicks.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_manageInviteClicks_RunWorkerCompleted);
                bgw_manageInviteClicks.RunWorkerAsync("Ambassadors");
                App.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // The personal invite link is built from AffiliateCode, so it is empty after
                    // the path until a login has set the code.
                    textBoxPersonalizedLink.Text = "http://www.photobackup.example/invite/" + GlobalConstFile.AffiliateCode;

                    AllNewGridCollapse();
                    grid_Ambassador.Visibility = Visibility.Visible;
                    grid_TopMost.Visibility = Visibility.Visible;

                }));
            }
            catch (Exception exe)
            {
            }
        }

        private void bgw_manageInviteClicks_DoWork(object sender, DoWorkEventArgs e)
        {
            // Increments one click counter on the backend: it reads the current counts, adds 1 to
            // the field for this button, and writes it back. For example facebook_click 7 is sent
            // as 8.
            try
            {
                Dictionary<string, string> get_data_ToCheckQuota = new Dictionary<string, string>();
                string currentArg = e.Argument.ToString();
                string currentClicked = "";
                // Argument to field name: "Ambassadors" → ambassadors, "testimonial" →
                // testimonial_click, and so on. An unknown argument leaves the field name empty.
                if (currentArg == "Ambassadors")
                {
                    currentClicked = "ambassadors";
                }
                else if (currentArg == "testimonial")
                {
                    currentClicked = "testimonial_click";
                }
                else if (currentArg == "facebook")
                {
                    currentClicked = "facebook_click";
                }
                else if (currentArg == "twitter")
                {
                    currentClicked = "twitter_click";
                }
                else if (currentArg == "linkedin")
                {
                    currentClicked = "linkedin_click";
                }
                else if (currentArg == "email")
                {
                    currentClicked = "email_click";
                }

                // The counters are read fresh on each click, so the increment is based on the
                // backend's current value.
                string WebResponse = GlobalConstFile.NewAPICall(GlobalConstFile.GetTrackInviteEndPoint, "GET");

                JObject jsonResponse = JObject.Parse(WebResponse);
                // A missing field converts to 0, so the first click of a new counter writes 1.
                int currentClickedCount = Convert.ToInt32(jsonResponse["data"][currentClicked]);
                int newClickedCount = currentClickedCount + 1;

                //update
                Dictionary<string, string> dict_data_update_newCount = new Dictionary<string, string>();

                dict_data_update_newCount.Add(currentClicked, newClickedCount.ToString());

                // The read-data dictionary is empty, so only the counter field is sent to the
                // update endpoint.
                JObject _jsonRepUpdate_para = GlobalConstFile.updateDatabase(get_data_ToCheckQuota, dict_data_update_newCount, GlobalConstFile.UpdateTrackInviteEndPoint);
            }
            catch (Exception eee)
            {
            }
        }

        private void bgw_manageInviteClicks_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        private void linkShareTestimonial_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the testimonial page and counts the click. If the worker is still busy or
                // was never created, the call throws, the catch swallows it, and the page is open
                // but the click is not counted.
                System.Diagnostics.Process.Start("IExplore.exe", "http://www.photobackup.example/submit-testimonial/");
                bgw_manageInviteClicks.RunWorkerAsync("testimonial");
            }
            catch (Exception exd)
            {
            }
        }
        private void linkShareFacebook_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the Facebook share dialog with the invite link built from AffiliateCode,
                // then counts the click on the shared worker.
                System.Diagnostics.Process.Start("IExplore.exe", "https://www.facebook.com/dialog/share?app_id=YOUR_FACEBOOK_APP_ID&href=http://www.photobackup.example/invite/" + GlobalConstFile.AffiliateCode + "/ &quote=I have been using Mambo for automating the backups of my photos and videos, would highly recommend it. Give it a try and get rid of 'photo backup anxiety' :-)&redirect_uri=http://www.photobackup.example");

                bgw_manageInviteClicks.RunWorkerAsync("facebook");
            }
            catch (Exception exd)
            {

            }
        }
        private void linkShareTwitter_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the Twitter share page with the invite link, then counts the click on the
                // shared worker.
                System.Diagnostics.Process.Start("IExplore.exe", "https://twitter.com/share?text=I have been using Mambo for automating the backups of my photos and videos,Give it a try.&url=http://www.photobackup.example/invite/" + GlobalConstFile.AffiliateCode);
                bgw_manageInviteClicks.RunWorkerAsync("twitter");
            }
            catch (Exception exd)
            {
            }
        }
        private void linkShareLinkedIn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the LinkedIn share page with the invite link, title and summary, then
                // counts the click.
                System.Diagnostics.Process.Start("IExplore.exe", "https://www.linkedin.com/shareArticle?mini=true&url=http://www.photobackup.example/invite/" + GlobalConstFile.AffiliateCode + "&title=Mambo&summary=I have been using Mambo for automating the backups of my photos and videos, would highly recommend it. Give it a try and get rid of 'photo backup anxiety' :-)");
                bgw_manageInviteClicks.RunWorkerAsync("linkedin");
            }
            catch (Exception exd)
            {
            }
        }
        private void linkShareEmail_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the invite-by-email page, then counts the click on the shared worker.
                System.Diagnostics.Process.Start("IExplore.exe", "http://www.photobackup.example/invite-to-earn/");
                bgw_manageInviteClicks.RunWorkerAsync("email");
            }
            catch (Exception exd)
            {
            }
        }

        /// <summary>
        /// ShowCurrentFindingFile
        /// </summary>
        /// <param name="file"></param>
        public void ShowCurrentFindingFile(string file)
        {
            try
            {
                // A non-empty text shows in the status label as it is; an empty string hides the
                // label and clears it.
                if (file != "")
                {
                    App.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        //display the label
                        lbl_currentUploading.Visibility = System.Windows.Visibility.Visible;
                        lbl_currentUploading.Text = file;
                    }));
                }
                else
                {
                    // Hiding and clearing together leave no old text behind when the label is
                    // shown again.
                    App.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        //display the label
                        lbl_currentUploading.Visibility = System.Windows.Visibility.Collapsed;
                        lbl_currentUploading.Text = "";
                    }));
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
