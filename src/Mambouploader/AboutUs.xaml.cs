/*
 * Builds the about window and fills its version label from two app settings joined with a dot. Any
 * failure while reading them is shown only when ShowCatchException is set.
 */
using System;
using System.Configuration;
using System.Windows;

namespace SmugmugUploader
{
    /// <summary>
    /// Interaction logic for AboutUs.xaml
    /// </summary>
    public partial class AboutUs : Window
    {
        public AboutUs()
        {
            InitializeComponent();
            try
            {
                // For example, an installVersion of 2 and a buildVersion of 5 give "Version 2.5".
                // A missing key adds nothing between the words.
                lbl_Version.Text = "Version " + ConfigurationManager.AppSettings["installVersion"] + "." + ConfigurationManager.AppSettings["buildVersion"];
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
        }
    }
}
