// Stand-in for Facebook's sign-in, a sign-in service that is not rebuilt here: it signs nobody in.
using System.Windows;

namespace SmugmugUploader.FacebookLogin
{
    public partial class FacebookBrowser : Window
    {
        private MainWindow mainFrm;

        public FacebookBrowser(MainWindow MainLoc)
        {
            InitializeComponent();
            mainFrm = MainLoc;
        }

        public void AuthenticateFacebook()
        {
        }
    }
}
