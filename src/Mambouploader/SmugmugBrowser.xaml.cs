/*
 * A waiting window that runs MainWindow.AuthenticateSmugmug on a background worker and closes
 * itself when that work ends, whether it finished normally or threw.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace SmugmugUploader
{
    /// <summary>
    /// Interaction logic for SmugmugBrowser.xaml: waits while MainWindow connects the SmugMug account
    /// </summary>
    public partial class SmugmugBrowser : Window
    {
        private MainWindow mainFrm;
        BackgroundWorker bgw_AutheticateSmugMug;

        public SmugmugBrowser(MainWindow MainLoc, string source)
        {
            InitializeComponent();
            mainFrm = MainLoc;

            bgw_AutheticateSmugMug = new BackgroundWorker();
            bgw_AutheticateSmugMug.DoWork += new DoWorkEventHandler(bgw_AutheticateSmugMug_DoWork);
            bgw_AutheticateSmugMug.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_AutheticateSmugMug_RunWorkerCompleted);
        }

        /// <summary>
        /// connects the account without blocking this window
        /// </summary>
        public void AuthenticateSmugmug()
        {
            // A call made while the worker is still running does nothing, so repeated clicks never
            // start a second connection.
            if (!bgw_AutheticateSmugMug.IsBusy)
                bgw_AutheticateSmugMug.RunWorkerAsync();
        }

        #region bgw_AutheticateSmugMug
        private void bgw_AutheticateSmugMug_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a thread-pool thread. Any exception is caught by the worker and passed to
            // the completed handler in e.Error, which closes the window either way.
            mainFrm.AuthenticateSmugmug();
        }

        private void bgw_AutheticateSmugMug_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // RunWorkerCompleted is raised on the thread that started the worker, here the
                // window's UI thread, so Close can be called directly.
                this.Close();
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
        }
        #endregion
    }
}
