/*
 * Lets the user pick an automatic upload interval from a fixed list, writes the choice to the
 * signed-in user's userInfo row, then asks the main window to reapply the interval and closes; if
 * any step throws, the window stays open.
 */
using System;
using System.Windows;

namespace SmugmugUploader
{
    /// <summary>
    /// Interaction logic for uploadInterval.xaml
    /// </summary>
    public partial class uploadInterval : Window
    {
        private MainWindow mainFrm;

        public uploadInterval(MainWindow MainLoc)
        {
            InitializeComponent();
            mainFrm = MainLoc;
            cmb_UploadInterval.ItemsSource = new int[] { 1, 5, 10, 20, 30, 40, 50, 60 };
            cmb_UploadInterval.SelectedItem = GlobalConstFile.autoIntervalTimeSet;
        }

        private void btn_Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Single quotes in the email are doubled so that it stays one SQL string literal.
                string query = "update userInfo set autoUploadTime=" + cmb_UploadInterval.SelectedItem + " where loginEmail='" + GlobalConstFile.SmugmugUploader_UserEmail.Replace("'", "''") + "'";
                pbmSqliteHelper.insertDeleteUpdateQuery(query);
                mainFrm.autoSetTimeInterval();
                this.Close();
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
        }
    }
}
