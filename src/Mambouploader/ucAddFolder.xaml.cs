using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Data.SQLite;
using System.Security.Cryptography;
using System.Data;
using Newtonsoft.Json.Linq;
using OAuth;
using System.ComponentModel;
using System.Diagnostics;

namespace SmugmugUploader {
    public partial class ucAddFolder : UserControl {

        private MainWindow mainFrm;
        BackgroundWorker bgw_getFilesFromFolder, bgw_UploadToSmugmugEachFolder;
        ProgressBar progressBarP;
        BackgroundWorker bgw_putIntoLogEntries, bgw_getAllCountAndUpdate;
        List<string> listOfFilesToUpload;
        string fullFolderPathToShow = "";

        string selectedFolderName_ = "";
        bool isNewFolder = false;
        string smg_token = "", smg_token_secret = "";
        string sourceRecvd = "";
        string DestinationFolderToUpload = "";
        static readonly object _syncRoot = new object();
        static readonly object _syncRoot1 = new object();
        Dictionary<string, List<string>> dictAlbumAndFilePath_Loc = new Dictionary<string, List<string>>();
        int photoFileCountToPass = 0;
        int videoFileCountToPass = 0;
        List<filesToUpload> collection_of_files = new List<filesToUpload>();
        int photoCount_full = 0, videoCount_full = 0, uploadedPhCount = 0, uploadedVdCount = 0;
        public List<filesToUpload> liFilesPhotoTemp = new List<filesToUpload>();

        Dictionary<string, string> listOfSubCategories = new Dictionary<string, string>();
        List<SmugMugAlbumsCollection> listOfAlbums = new List<SmugMugAlbumsCollection>();
        Dictionary<string, string> listOfCategories = new Dictionary<string, string>();
        Dictionary<string, string> listOfAllSubCategories = new Dictionary<string, string>();

        public ucAddFolder(string FolderName, MainWindow MainLoc, string fullPath, bool isPaused, bool IsNewFolder, string token, string token_secret, string source) {
            InitializeComponent();
            try {
                this.mainFrm = MainLoc;
                this.isNewFolder = IsNewFolder;
                smg_token = token; smg_token_secret = token_secret;
                progressBarP = this.progressBarForUpload;
                sourceRecvd = source;
                if (isPaused) {
                    this.img_PausePlay.Source = new BitmapImage(new Uri("pack://application:,,,/Mambouploader;component/Images/play.png"));
                    progressBarP.IsIndeterminate = false;
                    this.img_PausePlay.ToolTip = "Click to Resume upload.";
                }

                selectedFolderName_ = FolderName;
                fullFolderPathToShow = fullPath;

                this.Dispatcher.Invoke((Action)(() => {
                    this.lbl_folderName.Text = FolderName;
                    this.lbl_folderName.ToolTip = fullFolderPathToShow;

                }));

                string myQueryDest = "Select DestinationToUpload from folderAndAccountInfo where folderOrUserName='" + selectedFolderName_.Replace("'", "''") + "' and folderFullPath='"
                    + fullPath.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail + "'";

                object dest_ = pbmSqliteHelper.scalarQuery(myQueryDest);
                if (dest_.ToString() != "") {
                    DestinationFolderToUpload = dest_.ToString();
                    this.Dispatcher.Invoke((Action)(() => {
                        lbl_DestinationfolderName.Visibility = System.Windows.Visibility.Visible;
                        lbl_DestinationfolderName.Text = dest_.ToString();    
                    }));                    
                } else {
                    lbl_DestinationfolderName.Visibility = System.Windows.Visibility.Visible;
                    lbl_DestinationfolderName.Text = selectedFolderName_;
                    DestinationFolderToUpload = selectedFolderName_;

                }


                bgw_getFilesFromFolder = new BackgroundWorker();
                bgw_getFilesFromFolder.DoWork += new DoWorkEventHandler(bgw_getFilesFromFolder_DoWork);
                bgw_getFilesFromFolder.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_getFilesFromFolder_RunWorkerCompleted);

                bgw_UploadToSmugmugEachFolder = new BackgroundWorker();
                bgw_UploadToSmugmugEachFolder.DoWork += new DoWorkEventHandler(bgw_UploadToSmugmugEachFolder_DoWork);
                bgw_UploadToSmugmugEachFolder.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_UploadToSmugmugEachFolder_RunWorkerCompleted);
                bgw_UploadToSmugmugEachFolder.WorkerSupportsCancellation = true;


                bgw_putIntoLogEntries = new BackgroundWorker();
                bgw_putIntoLogEntries.DoWork += new DoWorkEventHandler(bgw_putIntoLogEntries_DoWork);
                bgw_putIntoLogEntries.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_putIntoLogEntries_RunWorkerCompleted);

                bgw_getAllCountAndUpdate = new BackgroundWorker();
                bgw_getAllCountAndUpdate.DoWork += new DoWorkEventHandler(bgw_getAllCountAndUpdate_DoWork);
                bgw_getAllCountAndUpdate.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_getAllCountAndUpdate_RunWorkerCompleted);



                if (!bgw_getFilesFromFolder.IsBusy)
                    bgw_getFilesFromFolder.RunWorkerAsync();

            } catch (Exception ex) {
                if (GlobalConstFile.ShowCatchException) MessageBox.Show(ex.ToString());
            }
        }

        private void bgw_putIntoLogEntries_DoWork(object sender, DoWorkEventArgs e) {
            try {
                String message = e.Argument.ToString();
                GlobalConstFile.postToLogentries(GlobalConstFile.token_log_smugmug, message + DateTime.Now);

            } catch (Exception) {
            }
        }
        private void bgw_putIntoLogEntries_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {

        }



        private void bgw_getFilesFromFolder_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
        }

        private void bgw_UploadToSmugmugEachFolder_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            if (!bgw_putIntoLogEntries.IsBusy)
                bgw_putIntoLogEntries.RunWorkerAsync(GlobalConstFile.SmugmugUploader_UserEmail + " " + "bgw_uploadCompleted " + DateTime.Now);

            BackgroundWorker worker = (BackgroundWorker)sender;
            GlobalConstFile.bgws.Remove(worker);
            setTickToGreen();

            mainFrm.setUploadButton();
            mainFrm.loadSmugmugAlbum_ToChoose();
        }


        public void insertSubFoldersIntoDb(String subFolderPath, String parentPath) {
            try {

                string myQueryCount = "INSERT INTO subFolderPath (fullPathSubFolder, parentFolderAdded,appUserEmail) VALUES ('" + subFolderPath.Replace("'", "''") + "','"
                   + parentPath.Replace("'", "''") + "','" + GlobalConstFile.SmugmugUploader_UserEmail + "')";
                int FolderAdded = pbmSqliteHelper.insertDeleteUpdateQuery(myQueryCount);


            } catch (Exception ex) {
                if (GlobalConstFile.ShowCatchException) MessageBox.Show(ex.ToString());
            }
        }

        private void update_subFolderUploadBit(String path) {
            try {

                string myQueryCount = "update folderAndAccountInfo set uploadSubFolder=1 where folderFullPath='" + path.Replace("'", "''") + "' and appUserEmail='"
                    + GlobalConstFile.SmugmugUploader_UserEmail + "'";
                int FolderAdded = pbmSqliteHelper.insertDeleteUpdateQuery(myQueryCount);


            } catch (Exception ex) {
                if (GlobalConstFile.ShowCatchException) MessageBox.Show(ex.ToString());
            }
        }

        public DataTable getSubFoldersList(String parentPath) {
            DataTable returnDt = new DataTable();
            try {
                string myQueryCount = "select fullPathSubFolder from subFolderPath where parentFolderAdded='" + parentPath.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail
                    + "'";
                returnDt = pbmSqliteHelper.readerQuery(myQueryCount);
                return returnDt;

            } catch (Exception ex) {
                if (GlobalConstFile.ShowCatchException) MessageBox.Show(ex.ToString());
                return returnDt;
            }
        }

        public void LoadSubDirs(String dir, String parentFolderPath) {
            insertSubFoldersIntoDb(dir, parentFolderPath);
            string[] subDirs = System.IO.Directory.GetDirectories(dir);
            foreach (string subDir in subDirs)
                LoadSubDirs(subDir, parentFolderPath);
        }
        private void bgw_getFilesFromFolder_DoWork(object sender, DoWorkEventArgs e) {
            try {
                bool folderContainsSubpaths = false;
                if (checkFolderContainsSubFolderAdded(fullFolderPathToShow)) {
                    folderContainsSubpaths = true;
                    this.Dispatcher.Invoke((Action)(() => {
                        this.img_Folder.Source = new BitmapImage(new Uri("pack://application:,,,/Mambouploader;component/Images/folderSub.png")); }));

                }

                if (sourceRecvd.ToUpper() != "UPLOAD" || checkFolderIsPused(selectedFolderName_, fullFolderPathToShow))
                    return;

                this.Dispatcher.Invoke((Action)(() => {
                    this.lbl_showCountStatus.Text = "Finding files...";
                }));

                List<String> subPathsList = new List<string>();
                subPathsList.Add(fullFolderPathToShow);

                collection_of_files.Clear();

                if (checkFolderContainsSubFolderAdded(fullFolderPathToShow)) {
                    folderContainsSubpaths = true;
                    this.Dispatcher.Invoke((Action)(() => {
                        this.img_Folder.Source = new BitmapImage(new Uri("pack://application:,,,/Mambouploader;component/Images/folderSub.png")); }));

                    DataTable subTableFolders = new DataTable();
                    subTableFolders = getSubFoldersList(fullFolderPathToShow);
                    if (subTableFolders.Rows.Count > 0) {
                        for (int w = 0; w < subTableFolders.Rows.Count; w++) {
                            try {
                                subPathsList.Add(subTableFolders.Rows[w]["fullPathSubFolder"].ToString());
                            }
                            catch (Exception ex) {
                                if (GlobalConstFile.ShowCatchException) MessageBox.Show(ex.ToString());
                            }

                        }

                    }
                }

                int photoFileTemp = 0;
                int videoFileTemp = 0;
                if (subPathsList.Count > 0) {

                    GlobalConstFile.bgws.Add(bgw_UploadToSmugmugEachFolder);
                    this.listOfFilesToUpload = new List<string>();

                    for (int loop = 0; loop < subPathsList.Count; loop++) {
                        try {
                            string[] imgs_list = System.IO.Directory.GetFiles(subPathsList[loop]);
                            foreach (string file_loc in imgs_list) {
                                try {

                                    this.Dispatcher.Invoke((Action)(() => {
                                        this.lbl_showCountStatus.Text = "Finding files..." + listOfFilesToUpload.Count.ToString();
                                    }));


                                    string extension = System.IO.Path.GetExtension(file_loc);
                                    if (extension.ToUpper() == ".JPG" || extension.ToUpper() == ".JPEG" || extension.ToUpper() == ".PNG" || extension.ToUpper() == ".GIF" || extension.ToUpper() == ".BMP" || extension.ToUpper() == ".TIFF" || extension.ToUpper() == ".TIF") {
                                        mainFrm.ShowCurrentFindingFile("File found: " + file_loc);
                                        photoFileTemp++;

                                        listOfFilesToUpload.Add(file_loc);


                                        DirectoryInfo temp_dirInfo = new DirectoryInfo(file_loc);
                                        string full_path_temp = System.IO.Path.GetDirectoryName(file_loc);
                                        DirectoryInfo temp_folder_name = new DirectoryInfo(fullFolderPathToShow);
                                        filesToUpload temp_collection_object = new filesToUpload(temp_dirInfo.Parent.ToString(), file_loc, full_path_temp, fullFolderPathToShow, temp_folder_name.Name);
                                        collection_of_files.Add(temp_collection_object);

                                    } else if (extension.ToUpper() == ".AVI" || extension.ToUpper() == ".MP4" || extension.ToUpper() == ".MOV" || extension.ToUpper() == ".3GP" || extension.ToUpper() == ".MPEG" || extension.ToUpper() == ".FLV" || extension.ToUpper() == ".WMV" || extension.ToUpper() == ".WAV" || extension.ToUpper() == ".MKV") {
                                        mainFrm.ShowCurrentFindingFile("File found: " + file_loc);
                                        videoFileTemp++;

                                        listOfFilesToUpload.Add(file_loc);

                                        DirectoryInfo temp_dirInfo = new DirectoryInfo(file_loc);

                                        string full_path_temp = System.IO.Path.GetDirectoryName(file_loc);
                                        DirectoryInfo temp_folder_name = new DirectoryInfo(fullFolderPathToShow);
                                        filesToUpload temp_collection_object = new filesToUpload(temp_dirInfo.Parent.ToString(), file_loc, full_path_temp, fullFolderPathToShow, temp_folder_name.Name);
                                        collection_of_files.Add(temp_collection_object);

                                    }

                                }
                                catch (Exception ex) {
                                    if (GlobalConstFile.ShowCatchException) MessageBox.Show(ex.ToString());
                                }
                            }



                            String albumName = new DirectoryInfo(subPathsList[loop]).Name;
                            dictAlbumAndFilePath_Loc.Add(albumName, listOfFilesToUpload);


                        }
                        catch (Exception ex) {
                            if (GlobalConstFile.ShowCatchException) MessageBox.Show(ex.ToString());
                        }

                    }

                    photoFileCountToPass = photoFileTemp;
                    videoFileCountToPass = videoFileTemp;

                    String parameterToPass = photoFileCountToPass.ToString() + "," + videoFileCountToPass.ToString();

                    try {
                        object checkCount_ = null, checkVCount_ = null;
                        if (folderContainsSubpaths && DestinationFolderToUpload.ToUpper() == selectedFolderName_.ToUpper()) {
                            String checkCountQ_ = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='photo' and photoId <>'' and photosetId<>'' and folderFullPath='"
                                + fullFolderPathToShow.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail + "' and userId='" + GlobalConstFile.Smugmug_User_ID + "' and (DestinationToUpload='"
                                + DestinationFolderToUpload.Replace("'", "''") + "'";

                            String checkCountQV_ = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='video' and photoId <>'' and photosetId<>'' and folderFullPath='"
                                + fullFolderPathToShow.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail + "' and userId='" + GlobalConstFile.Smugmug_User_ID + "' and (DestinationToUpload='"
                                + DestinationFolderToUpload.Replace("'", "''") + "'";


                            DataTable subTableFolders = new DataTable();
                            subTableFolders = getSubFoldersList(fullFolderPathToShow);
                            if (subTableFolders.Rows.Count > 0) {
                                for (int x = 0; x < subTableFolders.Rows.Count; x++) {
                                    try {
                                        string subdirectory = subTableFolders.Rows[x]["fullPathSubFolder"].ToString().Split(Path.DirectorySeparatorChar).Last();

                                        checkCountQ_ += " or DestinationToUpload='" + subdirectory.Replace("'", "''") + "'";
                                        checkCountQV_ += " or DestinationToUpload='" + subdirectory.Replace("'", "''") + "'";
                                    }
                                    catch (Exception ex) {
                                        if (GlobalConstFile.ShowCatchException) MessageBox.Show(ex.ToString());
                                    }

                                }
                                checkCountQ_ += ")";
                                checkCountQV_ += ")";
                            } else {
                                checkCountQ_ += ")";
                                checkCountQV_ += ")";
                            }

                            checkCount_ = pbmSqliteHelper.scalarQuery(checkCountQ_);
                            checkVCount_ = pbmSqliteHelper.scalarQuery(checkCountQV_);

                        } else if (folderContainsSubpaths && DestinationFolderToUpload.ToUpper() != selectedFolderName_.ToUpper()) {
                            String checkCountQ_ = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='photo' and photoId <>'' and photosetId<>'' and folderFullPath='"
                                + fullFolderPathToShow.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail + "' and userId='" + GlobalConstFile.Smugmug_User_ID + "' and DestinationToUpload='"
                                + DestinationFolderToUpload.Replace("'", "''") + "'";
                            checkCount_ = pbmSqliteHelper.scalarQuery(checkCountQ_);

                            String checkCountQV_ = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='video' and photoId <>'' and photosetId<>'' and folderFullPath='"
                                + fullFolderPathToShow.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail + "' and userId='" + GlobalConstFile.Smugmug_User_ID + "' and DestinationToUpload='"
                                + DestinationFolderToUpload.Replace("'", "''") + "'";
                            checkVCount_ = pbmSqliteHelper.scalarQuery(checkCountQV_);

                        } else {
                            String checkCountQ_ = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='photo' and photoId <>'' and photosetId<>'' and folderFullPath='"
                                + fullFolderPathToShow.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail + "' and userId='" + GlobalConstFile.Smugmug_User_ID + "' and DestinationToUpload='"
                                + DestinationFolderToUpload.Replace("'", "''") + "'";
                            checkCount_ = pbmSqliteHelper.scalarQuery(checkCountQ_);

                            String checkCountQV_ = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='video' and photoId <>'' and photosetId<>'' and folderFullPath='"
                                + fullFolderPathToShow.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail + "' and userId='" + GlobalConstFile.Smugmug_User_ID + "' and DestinationToUpload='"
                                + DestinationFolderToUpload.Replace("'", "''") + "'";
                            checkVCount_ = pbmSqliteHelper.scalarQuery(checkCountQV_);

                        }



                        if (checkCount_ != null) {
                            this.Dispatcher.Invoke((Action)(() => {
                                int j = Convert.ToInt32(checkCount_);
                                uploadedPhCount = j;
                                lbl_showCountStatus.Text = uploadedPhCount + "/" + photoFileTemp + " photos & " + uploadedVdCount + "/" + videoFileTemp + " videos";

                            }));

                        }
                        if (checkVCount_ != null) {
                            this.Dispatcher.Invoke((Action)(() => {
                                int j = Convert.ToInt32(checkVCount_);
                                uploadedVdCount = j;
                                lbl_showCountStatus.Text = uploadedPhCount + "/" + photoFileTemp + " photos & " + uploadedVdCount + "/" + videoFileTemp + " videos";

                            }));

                        }



                    }
                    catch (Exception ex) {
                        if (GlobalConstFile.ShowCatchException) MessageBox.Show(ex.ToString());
                    }
                    mainFrm.ShowCurrentFindingFile("");

                    if (sourceRecvd.ToUpper() == "UPLOAD") {
                        if (!bgw_UploadToSmugmugEachFolder.IsBusy)
                            bgw_UploadToSmugmugEachFolder.RunWorkerAsync(parameterToPass);
                    }
                }

            }
            catch (Exception ex) {
                if (GlobalConstFile.ShowCatchException) MessageBox.Show(ex.ToString());
            }


        }

        public bool checkFolderIsPused(string folderName, string folderFulPath) {
            try {
                string myQueryCheckisPaused = "select isPaused from folderAndAccountInfo where folderOrUserName='" + folderName.Replace("'", "''") + "' and folderFullPath='" +
                    folderFulPath.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail + "'";
                object IsPusedObj = pbmSqliteHelper.scalarQuery(myQueryCheckisPaused);
                if (IsPusedObj.ToString().ToUpper() == "FALSE") {
                    return false;
                }
                return true;
            }
            catch (Exception ex) {
                if (GlobalConstFile.ShowCatchException) MessageBox.Show(ex.ToString());
                return false;
            }

        }

        public bool checkFolderContainsSubFolderAdded(string fullPath) {
            try {
                string myQueryCheckisSubPathExist = "select uploadSubFolder from folderAndAccountInfo where folderFullPath='" +
                    fullPath.Replace("'", "''") + "'";
                object uploadSubFolderObj = pbmSqliteHelper.scalarQuery(myQueryCheckisSubPathExist);

                if (uploadSubFolderObj != null) {
                    if (uploadSubFolderObj.ToString().ToUpper() == "FALSE") {
                        return false;
                    }
                    return true;
                }
                return false;
            }
            catch (Exception) {
                return false;
            }

        }

        public void setTickToGreen() {
            try {
                this.Dispatcher.Invoke((Action)(() => {
                    this.img_greenTick.Visibility = System.Windows.Visibility.Visible;
                    this.img_greenTick.Source = new BitmapImage(new Uri("pack://application:,,,/Mambouploader;component/Images/green-tick.png"));
                   
                }));

            }
            catch (Exception) {

            }
        }

        public static bool CheckForInternetConnection() {
            try {
                using (var client = new WebClient()) {
                    using (client.OpenRead("https://www.google.com")) {
                        return true;
                    }
                }
            }
            catch {
                return false;
            }
        }

        private int getUploadedPhCount() {
            try {
                Object anyresult = null;

                if (checkFolderContainsSubFolderAdded(fullFolderPathToShow)) {
                    if (DestinationFolderToUpload.ToUpper() == selectedFolderName_.ToUpper()) {

                        string myQueryCount = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='photo' and photoId <>'' and photosetId<>'' and folderFullPath='"
                            + fullFolderPathToShow.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail + "' and userId='" + GlobalConstFile.Smugmug_User_ID + "' and (DestinationToUpload='"
                            + DestinationFolderToUpload.Replace("'", "''") + "'";

                        DataTable subTableFolders = new DataTable();
                        subTableFolders = getSubFoldersList(fullFolderPathToShow);
                        if (subTableFolders.Rows.Count > 0) {
                            for (int x = 0; x < subTableFolders.Rows.Count; x++) {
                                try {
                                    string subdirectory = subTableFolders.Rows[x]["fullPathSubFolder"].ToString().Split(Path.DirectorySeparatorChar).Last();

                                    myQueryCount += " or DestinationToUpload='" + subdirectory.Replace("'", "''") + "'";
                                }
                                catch (Exception ex) {
                                    if (GlobalConstFile.ShowCatchException) MessageBox.Show(ex.ToString());
                                }

                            }
                            myQueryCount += ")";
                        } else {
                            myQueryCount += ")";
                        }

                        anyresult = pbmSqliteHelper.scalarQuery(myQueryCount);

                    } else if (DestinationFolderToUpload.ToUpper() != selectedFolderName_.ToUpper()) {
                        string myQueryCount = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='photo' and photoId <>'' and photosetId<>'' and folderFullPath='" +
                            fullFolderPathToShow.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail + "' and userId='" + GlobalConstFile.Smugmug_User_ID + "' and DestinationToUpload='"
                            + DestinationFolderToUpload.Replace("'", "''") + "'";
                        anyresult = pbmSqliteHelper.scalarQuery(myQueryCount);
                    }
                } else {
                    string myQueryCount = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='photo' and photoId <>'' and photosetId<>'' and folderFullPath='"
                        + fullFolderPathToShow.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail + "' and userId='" + GlobalConstFile.Smugmug_User_ID + "' and DestinationToUpload='"
                        + DestinationFolderToUpload.Replace("'", "''") + "'";
                    anyresult = pbmSqliteHelper.scalarQuery(myQueryCount);
                }


                return Convert.ToInt32(anyresult.ToString());
            } catch (Exception ex) {
                if (GlobalConstFile.ShowCatchException) MessageBox.Show(ex.ToString());
                return 0;
            }

        }

        private int getUploadedVdCount() {
            try {

                Object anyresult = null;

                if (checkFolderContainsSubFolderAdded(fullFolderPathToShow)) {
                    if (DestinationFolderToUpload.ToUpper() == selectedFolderName_.ToUpper()) {

                        string myQueryCount = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='video' and photoId <>'' and photosetId<>'' and folderFullPath='" +
                            fullFolderPathToShow.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail + "' and userId='" + GlobalConstFile.Smugmug_User_ID + "' and (DestinationToUpload='"
                            + DestinationFolderToUpload.Replace("'", "''") + "'";

                        DataTable subTableFolders = new DataTable();
                        subTableFolders = getSubFoldersList(fullFolderPathToShow);
                        if (subTableFolders.Rows.Count > 0) {
                            for (int x = 0; x < subTableFolders.Rows.Count; x++) {
                                try {
                                    string subdirectory = subTableFolders.Rows[x]["fullPathSubFolder"].ToString().Split(Path.DirectorySeparatorChar).Last();

                                    myQueryCount += " or DestinationToUpload='" + subdirectory.Replace("'", "''") + "'";
                                }
                                catch (Exception ex) {
                                    if (GlobalConstFile.ShowCatchException) MessageBox.Show(ex.ToString());
                                }

                            }
                            myQueryCount += ")";
                        } else {
                            myQueryCount += ")";
                        }

                        anyresult = pbmSqliteHelper.scalarQuery(myQueryCount);

                    } else if (DestinationFolderToUpload.ToUpper() != selectedFolderName_.ToUpper()) {
                        string myQueryCount = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='video' and photoId <>'' and photosetId<>'' and folderFullPath='" +
                            fullFolderPathToShow.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail + "' and userId='" + GlobalConstFile.Smugmug_User_ID + "' and DestinationToUpload='"
                            + DestinationFolderToUpload.Replace("'", "''") + "'";
                        anyresult = pbmSqliteHelper.scalarQuery(myQueryCount);
                    }
                } else {
                    string myQueryCount = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='video' and photoId <>'' and photosetId<>'' and folderFullPath='" +
                        fullFolderPathToShow.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail + "' and userId='" + GlobalConstFile.Smugmug_User_ID + "' and DestinationToUpload='"
                        + DestinationFolderToUpload.Replace("'", "''") + "'";
                    anyresult = pbmSqliteHelper.scalarQuery(myQueryCount);
                }



                return Convert.ToInt32(anyresult.ToString());
            } catch (Exception ex) {
                if (GlobalConstFile.ShowCatchException) MessageBox.Show(ex.ToString());
                return 0;
            }
        }


        private filesToUpload getFileToUpload() {
            lock (this) {
                filesToUpload temp_file = null;
                Console.WriteLine("file count above >> " + liFilesPhotoTemp.Count);

                if (liFilesPhotoTemp.Count > 0) {
                    temp_file = liFilesPhotoTemp[liFilesPhotoTemp.Count - 1];
                    liFilesPhotoTemp.RemoveAt(liFilesPhotoTemp.Count - 1);
                }

                Console.WriteLine("file count below >> " + liFilesPhotoTemp.Count);
                return temp_file;
            }

        }

        private void bgw_getAllCountAndUpdate_DoWork(object sender, DoWorkEventArgs e) {
            try {

                GlobalConstFile.getFlickrSmugmugOrganizerCount();
            } catch (Exception ex) {
            }
        }

        private void bgw_getAllCountAndUpdate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
        }

        public void CreateAllFolderStructure() {
            try {
                lock (_syncRoot) {
                    listOfCategories = SmugFunc.GetCategories();
                    listOfAllSubCategories = SmugFunc.GetAllSubCategories();
                    listOfAlbums = SmugFunc.GetAlbums();
                    String category_id = "";
                    String subCategoryId = "";
                    String RootFolder = "";
                    DataTable subFolderTable = new DataTable();
                    String myQuery = "Select fullPathSubFolder from subFolderPath where parentFolderAdded='" + fullFolderPathToShow.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail + "'";
                    subFolderTable = pbmSqliteHelper.readerQuery(myQuery);
                    if (subFolderTable.Rows.Count > 0) {
                        for (int l = 0; l < subFolderTable.Rows.Count; l++) {
                            try {

                                //check if root folder/category exist....if not create...and proceed
                                String subFolderPath = subFolderTable.Rows[l]["fullPathSubFolder"].ToString();
                                String[] directories = subFolderPath.Split(Path.DirectorySeparatorChar);
                                int i = 0;
                                while (directories[i] != collection_of_files[0].root_path_folderName) {
                                    i++;
                                }

                                int startLoop = i;
                                int count = directories.Length;

                                if (count - startLoop > 5) {
                                    int startLoop1 = startLoop + 5;

                                    for (int in_ctr = startLoop1; in_ctr < count; in_ctr++) {
                                        try {

                                            String albumName = directories[in_ctr];

                                            var result = listOfAlbums.Where(list => list.SubCategory_Name == directories[startLoop1 - 1] && list.album_name == albumName).Select(list => list.SubCategory_Id);

                                            if (result.Count() == 0) {
                                                var category_Id = listOfSubCategories.Where(list => list.Key == directories[startLoop1 - 1]).Select(list => list.Value);
                                                // get category_id for the album
                                                String categoryid = "";
                                                foreach (var catId in category_Id) {
                                                    categoryid = catId;
                                                    break;
                                                }

                                                SmugFunc.CreateAlbum(albumName, categoryid);
                                                listOfAlbums = SmugFunc.GetAlbums();
                                            }


                                        }
                                        catch (Exception ex) {
                                        }

                                    }

                                } else {

                                    for (int z = startLoop; z < directories.Length; z++) {
                                        String FolderName = directories[z];
                                        if (FolderName == collection_of_files[0].root_path_folderName) {
                                            // first we need to check its smugmug id
                                            // dictionary is key name, id as value
                                            RootFolder = collection_of_files[0].root_path_folderName;
                                            if (!listOfCategories.ContainsKey(FolderName)) {
                                                category_id = SmugFunc.CreateNewCategory(FolderName);
                                                subCategoryId = category_id;


                                                listOfSubCategories.Clear();
                                                listOfSubCategories = SmugFunc.GetSubCategories(category_id);
                                                listOfCategories = SmugFunc.GetCategories();
                                                listOfAlbums = SmugFunc.GetAlbums();
                                            } else {
                                                //then we need to load corresponding sub folders for this root folder
                                                var category_Id = listOfCategories.Where(list => list.Key == RootFolder).Select(list => list.Value);
                                                foreach (var catId in category_Id) {
                                                    category_id = catId;
                                                    listOfSubCategories.Clear();
                                                    listOfSubCategories = SmugFunc.GetSubCategories(category_id);
                                                    break;
                                                }


                                            }
                                        } else {
                                            var result = listOfSubCategories.Where(list => list.Key == FolderName).Select(list => list.Value);
                                            if (result.Count() == 0) {
                                                String subCreatedId = "";
                                                String prevDirNameToFind = directories[z - 1];

                                                if (prevDirNameToFind == RootFolder) {

                                                    DirectoryInfo dirName_one = new DirectoryInfo(subFolderPath);
                                                    DirectoryInfo[] subdirs = dirName_one.GetDirectories();

                                                    if (subdirs.Length != 0) {
                                                        subCreatedId = SmugFunc.CreateSubCategory(FolderName, category_id);
                                                    }
                                                } else {

                                                    var subFolder_id = listOfSubCategories.Where(list => list.Key == prevDirNameToFind).Select(list => list.Value);
                                                    foreach (var subfolderid in subFolder_id) {
                                                        subCategoryId = subfolderid;
                                                        break;
                                                    }

                                                    DirectoryInfo dirName_one = new DirectoryInfo(subFolderPath);
                                                    DirectoryInfo[] subdirs = dirName_one.GetDirectories();

                                                    if (subdirs.Length != 0) {
                                                        subCreatedId = SmugFunc.CreateSubCategory(FolderName, subCategoryId);
                                                    }

                                                }

                                                listOfSubCategories.Clear();
                                                listOfSubCategories = SmugFunc.GetSubCategories(category_id);
                                                listOfAlbums.Clear();
                                                listOfAlbums = SmugFunc.GetAlbums();
                                            } else {
                                                // its created
                                            }

                                        }

                                    }

                                }

                            }
                            catch (Exception ex) {
                            }
                        }
                    } else {
                        DirectoryInfo dirName_one = new DirectoryInfo(fullFolderPathToShow);
                        if (!listOfCategories.ContainsKey(dirName_one.Name)) {
                            String FolderName = dirName_one.Name;
                            category_id = SmugFunc.CreateNewCategory(FolderName);
                            listOfSubCategories.Clear();
                            listOfSubCategories = SmugFunc.GetSubCategories(category_id);
                            listOfCategories = SmugFunc.GetCategories();
                            listOfAlbums = SmugFunc.GetAlbums();
                        }

                    }
                }
            }
            catch (Exception ex) {
                throw; // the upload of this folder stops: its categories would be missing
            }
        }

        public void CreateAllAlbums() {
            try {
                lock (_syncRoot) {

                    // create album====> destination folder
                    String rootCategoryName = "";
                    DataTable subFolderTable = new DataTable();
                    String myQuery = "Select fullPathSubFolder from subFolderPath where parentFolderAdded='" + fullFolderPathToShow.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail + "'";
                    subFolderTable = pbmSqliteHelper.readerQuery(myQuery);


                    string[] file_loc = System.IO.Directory.GetFiles(fullFolderPathToShow, "*");
                    DirectoryInfo dirName = new DirectoryInfo(fullFolderPathToShow);
                    rootCategoryName = dirName.Name;
                    if (file_loc.Length != 0) {
                        var categoryid_for_album = listOfCategories.Where(list => list.Key == dirName.Name).Select(list => list.Value);
                        String categoryId = "";
                        foreach (var catId in categoryid_for_album) {
                            categoryId = catId;
                            break;
                        }


                        var result = listOfAlbums.Where(list => list.category_Name == dirName.Name && list.album_name == dirName.Name).Select(list => list.category_Name);
                        if (result.Count() == 0) {
                            String response = SmugFunc.CreateAlbum(dirName.Name, categoryId);
                        }
                        listOfAlbums = SmugFunc.GetAlbums();
                    }
                    for (int t = 0; t < subFolderTable.Rows.Count; t++) {
                        try {
                            string[] subFolders = System.IO.Directory.GetFiles(subFolderTable.Rows[t]["fullPathSubFolder"].ToString(), "*");

                            if (subFolders.Length != 0) {
                                DirectoryInfo dir = new DirectoryInfo(subFolderTable.Rows[t]["fullPathSubFolder"].ToString());
                                DirectoryInfo dirName_one = new DirectoryInfo(dir.FullName);
                                DirectoryInfo[] subdirs = dirName_one.GetDirectories();
                                if (subdirs.Length != 0) {
                                    var result = listOfAlbums.Where(list => list.category_Name == rootCategoryName && list.album_name == dir.Name).Select(list => list.SubCategory_Id);
                                    if (result.Count() == 0) {
                                        var subcategoryid_for_album = listOfSubCategories.Where(list => list.Key == dir.Name).Select(list => list.Value);
                                        String categoryId = "";
                                        foreach (var catId in subcategoryid_for_album) {
                                            categoryId = catId;
                                            break;
                                        }
                                        String response = "";
                                        if (categoryId != "")
                                            response = SmugFunc.CreateAlbum(dir.Name, categoryId);


                                        listOfAlbums = SmugFunc.GetAlbums();
                                    }
                                } else {
                                    if (dir.Parent.ToString() == rootCategoryName) {
                                        var result = listOfAlbums.Where(list => list.category_Name == rootCategoryName && list.album_name == dir.Name).Select(list => list.Category_id);
                                        if (result.Count() == 0) {

                                            String categoryId = "";
                                            var categoryid_for_album = listOfCategories.Where(list => list.Key == dir.Parent.ToString()).Select(list => list.Value);

                                            foreach (var catId in categoryid_for_album) {
                                                categoryId = catId;

                                                break;
                                            }



                                            String response = "";
                                            if (categoryId != "")
                                                response = SmugFunc.CreateAlbum(dir.Name, categoryId);
                                            listOfAlbums = SmugFunc.GetAlbums();
                                        }
                                    } else {
                                        var result = listOfAlbums.Where(list => list.category_Name == rootCategoryName && list.album_name == dir.Name && list.SubCategory_Name == dir.Parent.ToString()).Select(list => list.SubCategory_Id);
                                        if (result.Count() == 0) {

                                            String categoryId = "";
                                            if (listOfSubCategories.Count > 0) {
                                                var subcategoryid_for_album = listOfSubCategories.Where(list => list.Key == dir.Parent.ToString()).Select(list => list.Value);
                                                foreach (var catId in subcategoryid_for_album) {
                                                    categoryId = catId;

                                                    break;
                                                }
                                            } else {
                                                var categoryid_for_album = listOfCategories.Where(list => list.Key == dir.Parent.ToString()).Select(list => list.Value);

                                                foreach (var catId in categoryid_for_album) {
                                                    categoryId = catId;

                                                    break;
                                                }
                                            }

                                            String response = "";
                                            if (categoryId != "")
                                                response = SmugFunc.CreateAlbum(dir.Name, categoryId);
                                            listOfAlbums = SmugFunc.GetAlbums();
                                        }
                                    }


                                }
                            }
                        }
                        catch (Exception ex) {
                        }
                    }


                }
            }
            catch (Exception ex) {
                throw; // the upload of this folder stops: its albums would be missing
            }
        }
        private void bgw_UploadToSmugmugEachFolder_DoWork(object sender, DoWorkEventArgs e) {
            try {
                lock (_syncRoot) {


                    liFilesPhotoTemp.Clear();

                    if (e.Argument != null) {
                        String arg_ = e.Argument.ToString();
                        String photoCount_ = arg_.Split(',')[0];
                        String videoCount_ = arg_.Split(',')[1];

                        photoCount_full = Convert.ToInt32(photoCount_);
                        videoCount_full = Convert.ToInt32(videoCount_);

                    }


                    if (GlobalConstFile.informedUser) {


                        GlobalConstFile.ShouldEnable = true;
                        setTickToGreen();


                        return;
                    }

                    foreach (var item in collection_of_files) {
                        liFilesPhotoTemp.Add(item);
                    }


                    bool isValidSmugmug = SmugmugUploadHelper.validateSmugmugNew(GlobalConstFile.RespToken_Smg, GlobalConstFile.RespSecret_Smg);
                    if (isValidSmugmug) {


                        listOfAlbums = SmugFunc.GetAlbums();

                        var result = listOfAlbums.Where(list => list.album_name == DestinationFolderToUpload).Select(list => list.album_Id);
                        if (result.Count() != 0 && DestinationFolderToUpload.ToUpper() != selectedFolderName_.ToUpper()) {
                            // upload this folder by its self without sorting into albums
                            while (liFilesPhotoTemp.Count > 0) {
                                try {
                                    if (GlobalConstFile.startClicked && !checkFolderIsPused(selectedFolderName_, fullFolderPathToShow)) {
                                        GlobalConstFile.IsUploadRunning = true;

                                        string tempUploadResponse = "";
                                        if (GlobalConstFile.Smugmug_User_ID == "") {
                                            break;
                                        }

                                        filesToUpload files_ = getFileToUpload();



                                        // before uploading, check whether the files already exist in uploadStatus table

                                        bool uploaded = checkPhotoUploadedBefore(files_.full_path, GlobalConstFile.Smugmug_User_ID);
                                        if (!uploaded) {



                                            mainFrm.setUploadButtonPause();
                                            DirectoryInfo temp_folder_name = new DirectoryInfo(files_.full_path);

                                            var result2 = listOfAlbums.Where(list => list.album_name == DestinationFolderToUpload).Select(list => list.album_Id);

                                            if (result2.Count() != 0) {
                                                // get album id
                                                String albumid = "";
                                                foreach (var catId in result2) {
                                                    albumid = catId;
                                                    break;
                                                }

                                                if (!mainFrm.performQuotaFunc("upload")) {

                                                    mainFrm.updateCurrentUploadingFile(files_.full_path);
                                                    tempUploadResponse = SmugmugUploadHelper.SmugmugUpload(files_.full_path, albumid, DestinationFolderToUpload, fullFolderPathToShow);
                                                    if (tempUploadResponse != "") {

                                                        this.Dispatcher.Invoke((Action)(() => {
                                                            lbl_showCountStatus.Text = getUploadedPhCount().ToString() + "/" + photoCount_full + " photos & " + getUploadedVdCount().ToString() + "/" + videoCount_full + " videos";

                                                        }));
                                                        mainFrm.GetTotalBackedUpFiles();
                                                        if (!bgw_getAllCountAndUpdate.IsBusy)
                                                            bgw_getAllCountAndUpdate.RunWorkerAsync();
                                                    }


                                                } else {
                                                    GlobalConstFile.ShouldEnable = true;
                                                    setTickToGreen();
                                                    break;
                                                }
                                            }
                                        }
                                    } else {
                                        break;
                                    }
                                }
                                catch (Exception ex) {
                                    if (GlobalConstFile.ShowCatchException) MessageBox.Show(ex.ToString());

                                }

                            }
                        } else {


                            CreateAllFolderStructure();
                            CreateAllAlbums();


                            while (liFilesPhotoTemp.Count > 0) {
                                try {
                                    if (GlobalConstFile.startClicked && !checkFolderIsPused(selectedFolderName_, fullFolderPathToShow)) {
                                        GlobalConstFile.IsUploadRunning = true;

                                        string tempUploadResponse = "";
                                        if (GlobalConstFile.Smugmug_User_ID == "") {
                                            break;
                                        }

                                        filesToUpload files_ = getFileToUpload();

                                        // before uploading, check whether the files already exist in uploadStatus table

                                        bool uploaded = checkPhotoUploadedBefore(files_.full_path, GlobalConstFile.Smugmug_User_ID);
                                        if (!uploaded) {
                                            mainFrm.setUploadButtonPause();

                                            DirectoryInfo info = new DirectoryInfo(files_.full_path);


                                            var result2 = listOfAlbums.Where(list => list.album_name == files_.folder_name && list.category_Name == selectedFolderName_).Select(list => list.album_Id);

                                            if (result2.Count() != 0) {
                                                // get album id
                                                String albumid = "";
                                                foreach (var catId in result2) {
                                                    albumid = catId;
                                                    break;
                                                }
                                                if (!mainFrm.performQuotaFunc("upload")) {
                                                    mainFrm.updateCurrentUploadingFile(files_.full_path);
                                                    tempUploadResponse = SmugmugUploadHelper.SmugmugUpload(files_.full_path, albumid, files_.folder_name, fullFolderPathToShow);
                                                    if (tempUploadResponse != "") {
                                                        this.Dispatcher.Invoke((Action)(() => {

                                                            lbl_showCountStatus.Text = getUploadedPhCount().ToString() + "/" + photoCount_full + " photos & " + getUploadedVdCount().ToString() + "/" + videoCount_full + " videos";

                                                        }));

                                                        mainFrm.GetTotalBackedUpFiles();
                                                        if (!bgw_getAllCountAndUpdate.IsBusy)
                                                            bgw_getAllCountAndUpdate.RunWorkerAsync();
                                                    }
                                                } else {

                                                    GlobalConstFile.ShouldEnable = true;
                                                    setTickToGreen();

                                                    break;
                                                }

                                            } else {
                                                // get album id
                                                var result_cat = listOfAlbums.Where(list => list.album_name == files_.folder_name && list.category_Name == info.Parent.Name).Select(list => list.album_Id);
                                                String albumid = "";
                                                foreach (var catId in result_cat) {
                                                    albumid = catId;
                                                    break;
                                                }


                                                if (!mainFrm.performQuotaFunc("upload")) {
                                                    mainFrm.updateCurrentUploadingFile(files_.full_path);
                                                    tempUploadResponse = SmugmugUploadHelper.SmugmugUpload(files_.full_path, albumid, files_.folder_name, fullFolderPathToShow);
                                                    if (tempUploadResponse != "") {
                                                        this.Dispatcher.Invoke((Action)(() => {
                                                            lbl_showCountStatus.Text = getUploadedPhCount().ToString() + "/" + photoCount_full + " photos & " + getUploadedVdCount().ToString() + "/" + videoCount_full + " videos";

                                                        }));

                                                        mainFrm.GetTotalBackedUpFiles();
                                                        if (!bgw_getAllCountAndUpdate.IsBusy)
                                                            bgw_getAllCountAndUpdate.RunWorkerAsync();
                                                    }
                                                } else {

                                                    GlobalConstFile.ShouldEnable = true;
                                                    setTickToGreen();

                                                    break;
                                                }



                                            }
                                        }


                                    } else {

                                        break;
                                    }
                                }
                                catch (Exception ex) {
                                    if (GlobalConstFile.ShowCatchException) MessageBox.Show(ex.ToString());

                                }

                            }
                        }

                        GlobalConstFile.ShouldEnable = true;

                        object anyresult = null, anyresult2 = null;

                        if (checkFolderContainsSubFolderAdded(fullFolderPathToShow)) {
                            if (DestinationFolderToUpload.ToUpper() == selectedFolderName_.ToUpper()) {

                                string myQueryCount = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='photo' and photoId <>'' and photosetId<>'' and folderFullPath='" +
                                    fullFolderPathToShow.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail + "' and userId='" + GlobalConstFile.Smugmug_User_ID + "' and (DestinationToUpload='"
                                    + DestinationFolderToUpload.Replace("'", "''") + "'";

                                string myQueryCount2 = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='video' and photoId <>'' and photosetId<>'' and folderFullPath='" +
                                    fullFolderPathToShow.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail + "' and userId='" + GlobalConstFile.Smugmug_User_ID + "' and (DestinationToUpload='"
                                    + DestinationFolderToUpload.Replace("'", "''") + "'";


                                DataTable subTableFolders = new DataTable();
                                subTableFolders = getSubFoldersList(fullFolderPathToShow);
                                if (subTableFolders.Rows.Count > 0) {
                                    for (int x = 0; x < subTableFolders.Rows.Count; x++) {
                                        try {
                                            string subdirectory = subTableFolders.Rows[x]["fullPathSubFolder"].ToString().Split(Path.DirectorySeparatorChar).Last();
                                            myQueryCount += " or DestinationToUpload='" + subdirectory.Replace("'", "''") + "'";
                                            myQueryCount2 += " or DestinationToUpload='" + subdirectory.Replace("'", "''") + "'";
                                        }
                                        catch (Exception ex) {
                                            if (GlobalConstFile.ShowCatchException) MessageBox.Show(ex.ToString());
                                        }

                                    }
                                    myQueryCount += ")";
                                    myQueryCount2 += ")";
                                } else {
                                    myQueryCount += ")";
                                    myQueryCount2 += ")";
                                }


                                anyresult = pbmSqliteHelper.scalarQuery(myQueryCount);
                                anyresult2 = pbmSqliteHelper.scalarQuery(myQueryCount2);
                            } else if (DestinationFolderToUpload.ToUpper() != selectedFolderName_.ToUpper()) {
                                string myQueryCount = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='photo' and photoId <>'' and photosetId<>'' and folderFullPath='" +
                                    fullFolderPathToShow.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail + "' and userId='" + GlobalConstFile.Smugmug_User_ID + "' and DestinationToUpload='"
                                    + DestinationFolderToUpload.Replace("'", "''") + "'";

                                string myQueryCount2 = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='video' and photoId <>'' and photosetId<>'' and folderFullPath='" +
                                    fullFolderPathToShow.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail + "' and userId='" + GlobalConstFile.Smugmug_User_ID + "' and DestinationToUpload='"
                                    + DestinationFolderToUpload.Replace("'", "''") + "'";

                                anyresult = pbmSqliteHelper.scalarQuery(myQueryCount);
                                anyresult2 = pbmSqliteHelper.scalarQuery(myQueryCount2);
                            }
                        } else {
                            string myQueryCount = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='photo' and photoId <>'' and photosetId<>'' and folderFullPath='" +
                                fullFolderPathToShow.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail + "' and userId='" + GlobalConstFile.Smugmug_User_ID + "' and DestinationToUpload='"
                                + DestinationFolderToUpload.Replace("'", "''") + "'";

                            string myQueryCount2 = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='video' and photoId <>'' and photosetId<>'' and folderFullPath='" +
                                fullFolderPathToShow.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail + "' and userId='" + GlobalConstFile.Smugmug_User_ID + "' and DestinationToUpload='"
                                + DestinationFolderToUpload.Replace("'", "''") + "'";

                            anyresult = pbmSqliteHelper.scalarQuery(myQueryCount);
                            anyresult2 = pbmSqliteHelper.scalarQuery(myQueryCount2);
                        }



                        if (anyresult != null) {
                            this.Dispatcher.Invoke((Action)(() => {
                                int j = Convert.ToInt32(anyresult);
                                int k = Convert.ToInt32(anyresult2);
                                lbl_showCountStatus.Text = j + "/" + photoCount_full + " photos & " + k + "/" + videoCount_full + " videos";

                            }));

                        }

                    } else {
                        MessageBox.Show("invalid/expired SmugMug token. Please try to remove & reconnect SmugMug account. Email us if you need any help.", "Token Invalid", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                }
            }
            catch (Exception ex) {
                if (GlobalConstFile.ShowCatchException) MessageBox.Show(ex.ToString());

            }

        }

        private void createSmugmugAlbum(String albumName) {
            try {
                lock (typeof(ucAddFolder)) {
                    OAuthBase oAuthBase_Object = new OAuthBase();
                    albumName = UpperCaseUrlEncode(System.Web.HttpUtility.UrlEncode(albumName).Replace("+", "%20"));
                    albumName = albumName.Replace("'", "%27");
                    String normalizedUrl, normalizedReqParams;
                    Uri url = new Uri("https://secure.smugmug.com/services/api/rest/1.3.0/?method=smugmug.albums.create&Public=False&Protected=True&Searchable=False&Title="
                                            + albumName);
                    String timestamp = oAuthBase_Object.GenerateTimeStamp();
                    String nonce = oAuthBase_Object.GenerateNonce();
                    oAuthBase_Object.includeVersion = true;
                    String signature = oAuthBase_Object.GenerateSignature(url,
                        GlobalConstFile.Smugmug_CONSUMER_KEY,
                        GlobalConstFile.Smugmug_CONSUMER_SECRET,
                        GlobalConstFile.RespToken_Smg, GlobalConstFile.RespSecret_Smg,
                        "GET", timestamp, nonce, OAuthBase.SignatureTypes.HMACSHA1, out normalizedUrl,
                        out normalizedReqParams);


                    string requestString = normalizedUrl + "?" + normalizedReqParams + "&oauth_signature=" +
                                  oAuthBase_Object.UrlEncode(signature);


                    Uri Url = new Uri(requestString);

                    HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(Url);
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    using (StreamReader reader = new StreamReader(response.GetResponseStream())) {
                        string jsonUserString = reader.ReadToEnd();
                    }


                    loadSmugmugAlbum();

                }
            } catch (Exception ex) {
                if (GlobalConstFile.ShowCatchException) MessageBox.Show(ex.ToString());
            }
        }

        private void loadSmugmugAlbum() {
            try {
                lock (typeof(ucAddFolder)) {

                    this.Dispatcher.Invoke((Action)(() => {
                        GlobalConstFile.dictAlbum_Smugmug.Clear();

                    }));

                    OAuthBase oAuthBase_Object = new OAuthBase();


                    String normalizedUrl, normalizedReqParams;
                    Uri url = new Uri("https://secure.smugmug.com/services/api/json/1.3.0/?method=smugmug.albums.get");
                    String timestamp = oAuthBase_Object.GenerateTimeStamp();
                    String nonce = oAuthBase_Object.GenerateNonce();
                    oAuthBase_Object.includeVersion = true;
                    String signature = oAuthBase_Object.GenerateSignature(url,
                        GlobalConstFile.Smugmug_CONSUMER_KEY,
                        GlobalConstFile.Smugmug_CONSUMER_SECRET,
                        GlobalConstFile.RespToken_Smg, GlobalConstFile.RespSecret_Smg,
                        "GET", timestamp, nonce, OAuthBase.SignatureTypes.HMACSHA1, out normalizedUrl,
                        out normalizedReqParams);


                    string requestString = normalizedUrl + "?" + normalizedReqParams + "&oauth_signature=" +
                                  oAuthBase_Object.UrlEncode(signature);


                    Uri Url = new Uri(requestString);

                    HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(Url);
                    string jsonUserString;
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    using (StreamReader reader = new StreamReader(response.GetResponseStream())) {
                        jsonUserString = reader.ReadToEnd();
                    }

                    JObject jsonfilerespone = JObject.Parse(jsonUserString);
                    if (jsonfilerespone["Albums"] != null) {

                        foreach (JToken albumInfo in jsonfilerespone["Albums"]) {
                            try {
                                this.Dispatcher.Invoke((Action)(() => {
                                    if (!GlobalConstFile.dictAlbum_Smugmug.ContainsKey(albumInfo["Title"].ToString())) {

                                        GlobalConstFile.dictAlbum_Smugmug.Add(albumInfo["Title"].ToString(), albumInfo["id"].ToString());
                                    }

                                }));
                            }
                            catch (Exception ex) {
                            }

                        }
                    }

                }
            }
            catch (Exception ex) {
                if (GlobalConstFile.ShowCatchException) MessageBox.Show(ex.ToString());
            }
        }

        public string UpperCaseUrlEncode(string s) {
            char[] temp = s.ToCharArray();
            for (int i = 0; i < temp.Length - 2; i++) {
                if (temp[i] == '%') {
                    temp[i + 1] = char.ToUpper(temp[i + 1]);
                    temp[i + 2] = char.ToUpper(temp[i + 2]);
                }
            }
            return new string(temp);
        }

        public bool checkPhotoUploadedBefore(String filePath, String userId) {
            try {

                Object anyresult = null;
                if (checkFolderContainsSubFolderAdded(fullFolderPathToShow)) {
                    if (DestinationFolderToUpload.ToUpper() == selectedFolderName_.ToUpper()) {

                        string myQueryCount = "select filePath from uploadStatus where filePath='"
                            + filePath.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail + "' and userId='"
                            + GlobalConstFile.Smugmug_User_ID + "' and folderFullPath='" + fullFolderPathToShow.Replace("'", "''") + "'";

                        anyresult = pbmSqliteHelper.scalarQuery(myQueryCount);


                    } else if (DestinationFolderToUpload.ToUpper() != selectedFolderName_.ToUpper()) {
                        string myQueryCount = "select filePath from uploadStatus where filePath='"
                            + filePath.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail + "' and userId='"
                            + GlobalConstFile.Smugmug_User_ID + "' and DestinationToUpload='" + DestinationFolderToUpload.Replace("'", "''") + "' and folderFullPath='" + fullFolderPathToShow.Replace("'", "''") + "'";

                        anyresult = pbmSqliteHelper.scalarQuery(myQueryCount);
                    }
                } else {
                    string myQueryCount = "select filePath from uploadStatus where filePath='"
                        + filePath.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail + "' and userId='"
                        + GlobalConstFile.Smugmug_User_ID + "' and DestinationToUpload='" + DestinationFolderToUpload.Replace("'", "''") + "' and folderFullPath='" + fullFolderPathToShow.Replace("'", "''") + "'";

                    anyresult = pbmSqliteHelper.scalarQuery(myQueryCount);
                }


                if (anyresult != null) {
                    return true;
                }
                return false;
            } catch (Exception ex) {
                if (GlobalConstFile.ShowCatchException) MessageBox.Show(ex.ToString());

                return false;
            }


        }

        private void lbl_folderName_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            try {
                Process.Start(fullFolderPathToShow);
            } catch (Exception ex) {
                if (GlobalConstFile.ShowCatchException) MessageBox.Show(ex.ToString());
            }
        }

        private void img_PausePlay_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            String myQueryPause = "";
            try {
                String folderOrUserName_ = selectedFolderName_;
                String fullPath_ = fullFolderPathToShow;

                if (img_PausePlay.Source.ToString() == "pack://application:,,,/Mambouploader;component/Images/pauseP.png") {

                    this.img_PausePlay.Source = new BitmapImage(new Uri("pack://application:,,,/Mambouploader;component/Images/play.png"));
                    progressBarP.IsIndeterminate = false;
                    this.img_PausePlay.ToolTip = "Click to Resume upload.";
                    myQueryPause = "update folderAndAccountInfo set isPaused=1 where folderOrUserName='" + folderOrUserName_.Replace("'", "''") + "' and folderFullPath='"
                        + fullPath_.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail + "'";


                    if (!bgw_putIntoLogEntries.IsBusy)
                        bgw_putIntoLogEntries.RunWorkerAsync(GlobalConstFile.SmugmugUploader_UserEmail + " " + "Pause upload " + DateTime.Now);
                }
                else if (img_PausePlay.Source.ToString() == "pack://application:,,,/Mambouploader;component/Images/play.png")
                {
                    this.img_PausePlay.Source = new BitmapImage(new Uri("pack://application:,,,/Mambouploader;component/Images/pauseP.png"));
                    progressBarP.IsIndeterminate = true;
                    this.img_PausePlay.ToolTip = "Click to Pause upload.";
                    myQueryPause = "update folderAndAccountInfo set isPaused=0 where folderOrUserName='" + folderOrUserName_.Replace("'", "''") + "' and folderFullPath='"
                        + fullPath_.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail + "'";


                    if (!bgw_putIntoLogEntries.IsBusy)
                        bgw_putIntoLogEntries.RunWorkerAsync(GlobalConstFile.SmugmugUploader_UserEmail + " " + "Resume upload " + DateTime.Now);
                    if (!bgw_getFilesFromFolder.IsBusy)
                        bgw_getFilesFromFolder.RunWorkerAsync();

                }

                int response = pbmSqliteHelper.insertDeleteUpdateQuery(myQueryPause);
            } catch (Exception ex) {
                if (GlobalConstFile.ShowCatchException) MessageBox.Show(ex.ToString());
            }
        }

        private void img_removeFolder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            try {
                if (bgw_UploadToSmugmugEachFolder.IsBusy) {
                    if (img_PausePlay.Source.ToString() == "pack://application:,,,/Mambouploader;component/Images/pauseP.png") {
                        MessageBox.Show("Upload is running. Kindly Pause this upload and then remove", "Uploading", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                }

                String folderOrUserName_ = selectedFolderName_;
                String fullPath_ = fullFolderPathToShow;

                MessageBoxResult resultMsgBox = MessageBox.Show("Do you want to remove <" + folderOrUserName_ + "> folder", "Remove", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (resultMsgBox == MessageBoxResult.Yes) {

                    if (!bgw_putIntoLogEntries.IsBusy)
                        bgw_putIntoLogEntries.RunWorkerAsync(GlobalConstFile.SmugmugUploader_UserEmail + " " + "Folder removed " + DateTime.Now);

                    string outputQuery = "delete from folderAndAccountInfo where folderOrUserName='" + folderOrUserName_.Replace("'", "''") + "' and folderFullPath='"
                        + fullPath_.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail + "'";
                    int response = pbmSqliteHelper.insertDeleteUpdateQuery(outputQuery);
                    if (response == 1) {

                        GlobalConstFile.ShouldEnable = true;
                        mainFrm.GetAddedFolders_exist("folder");

                    }

                }
            } catch (Exception ex) {
                if (GlobalConstFile.ShowCatchException) MessageBox.Show(ex.ToString());
            }
        }

        private void DropDownAlbums_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            try {
                if (e.AddedItems[0].ToString().ToUpper() == "CHOOSE DESTINATION") {
                    String AlbumNameToSend_ = e.AddedItems[0].ToString();
                    String folderOrUserName_ = selectedFolderName_;
                    String fullPath_ = fullFolderPathToShow;
                    String query = "Update folderAndAccountInfo set DestinationToUpload = null where folderOrUserName='" + folderOrUserName_.Replace("'", "''") + "' and folderFullPath='"
                        + fullPath_.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail + "'";
                    int response = pbmSqliteHelper.insertDeleteUpdateQuery(query);
                } else {
                    String AlbumNameToSend_ = e.AddedItems[0].ToString();
                    String folderOrUserName_ = selectedFolderName_;
                    String fullPath_ = fullFolderPathToShow;
                    String query = "Update folderAndAccountInfo set DestinationToUpload='" + AlbumNameToSend_.Replace("'", "''") + "' where folderOrUserName='" + folderOrUserName_.Replace("'", "''") + "' and folderFullPath='"
                        + fullPath_.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail + "'";
                    int response = pbmSqliteHelper.insertDeleteUpdateQuery(query);
                }

            } catch (Exception ex) {
                MessageBox.Show("The destination could not be saved. " + ex.Message, "Destination", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void img_settings_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            try {
                DestinationWindow dw = new DestinationWindow(selectedFolderName_, fullFolderPathToShow, mainFrm);
                dw.ShowDialog();

            } catch (Exception ex) {
            }
        }

        private void updateSubFolderTerm() {
            try {
                string QueryInsert = "Update folderAndAccountInfo set uploadSubFolder=1 where folderFullPath='" + fullFolderPathToShow.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail + "'";
                int response = pbmSqliteHelper.insertDeleteUpdateQuery(QueryInsert);

            } catch (Exception ex) {

            }
        }

        private void img_addSubFolders_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            try {
                MessageBoxResult result = MessageBox.Show("Would you like to add sub-folders too for the upload?", "Add sub-folders", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.Yes) {
                    List<String> subPathsList = new List<string>();
                    subPathsList.Add(fullFolderPathToShow);
                    string[] subfolders = System.IO.Directory.GetDirectories(fullFolderPathToShow);
                    foreach (var item in subfolders) {
                        mainFrm.LoadSubDirs(item, subPathsList, fullFolderPathToShow);
                    }

                    updateSubFolderTerm();
                    mainFrm.GetAddedFolders_exist("folder");
                }
            } catch (Exception ex) {
            }

        }
    }
}
