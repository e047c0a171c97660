/*
 * Lets the user pick the SmugMug album that one watched folder uploads into, and stores that
 * choice in the folder's row of folderAndAccountInfo. The constructor fills the dropdown from the
 * keys of GlobalConstFile.dictAlbum_Smugmug_ToChoose, so that dictionary must be loaded before the
 * window opens. It then preselects the saved destination. Save writes the choice back and asks
 * MainWindow to reload its folder list before the window closes.
 */
using System;
using System.Windows;

namespace SmugmugUploader
{
    /// <summary>
    /// Interaction logic for DestinationWindow.xaml: the album that a folder uploads into
    /// </summary>
    public partial class DestinationWindow : Window
    {
        private MainWindow mainFrm;
        /// <summary>
        /// Kept so that Save updates the same row the constructor read.
        /// </summary>
        string selectedFolderName_ = "";
        string fullFolderPathToShow = "";

        public DestinationWindow(string FolderName, string fullPath, MainWindow MainLoc)
        {
            InitializeComponent();
            try
            {
                mainFrm = MainLoc;
                selectedFolderName_ = FolderName;
                fullFolderPathToShow = fullPath;
                lbl_FolderName.Text = FolderName;
                lbl_FolderName.ToolTip = fullPath;

                // The placeholder is the first item. Save turns it into no destination.
                DropDownAlbums.Items.Add("Choose destination");
                foreach (string album in GlobalConstFile.dictAlbum_Smugmug_ToChoose.Keys)
                {
                    DropDownAlbums.Items.Add(album);
                }

                // The row is found by folder name, full path and the signed-in user's email.
                // Quotes are doubled so that a folder named Kid's still matches.
                object dest_ = pbmSqliteHelper.scalarQuery("select DestinationToUpload from folderAndAccountInfo where folderOrUserName='" + FolderName.Replace("'", "''") + "' and folderFullPath='"
                    + fullPath.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail.Replace("'", "''") + "'");
                // Falls back to the placeholder when there is no row, when the column is NULL (its
                // text is then empty), or when the saved album is no longer in the list.
                DropDownAlbums.SelectedItem = dest_ != null && DropDownAlbums.Items.Contains(dest_.ToString()) ? dest_.ToString() : "Choose destination";
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
        }

        private void btn_Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string AlbumNameToSend_ = DropDownAlbums.SelectedItem.ToString();
                // The placeholder is compared without regard to case and becomes an unquoted SQL
                // null, which clears the destination. Any other album name is quoted.
                string destination = AlbumNameToSend_.ToUpper() == "CHOOSE DESTINATION" ? "null" : "'" + AlbumNameToSend_.Replace("'", "''") + "'";
                string query = "Update folderAndAccountInfo set DestinationToUpload=" + destination + " where folderOrUserName='" + selectedFolderName_.Replace("'", "''") + "' and folderFullPath='"
                    + fullFolderPathToShow.Replace("'", "''") + "' and appUserEmail='" + GlobalConstFile.SmugmugUploader_UserEmail.Replace("'", "''") + "'";
                pbmSqliteHelper.insertDeleteUpdateQuery(query);
                // The main window is refreshed before this one closes. On failure a warning is
                // shown and the window stays open.
                mainFrm.GetAddedFolders_exist("folder");
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("The destination could not be saved. " + ex.Message, "Destination", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
    }
}
