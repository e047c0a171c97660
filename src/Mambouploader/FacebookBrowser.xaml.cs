// Stand-in for Facebook's sign-in, a sign-in service that is not rebuilt here: it signs nobody in.
using System.Windows;

namespace SmugmugUploader.FacebookLogin
{
    public partial class FacebookBrowser : Window
    {
        public FacebookBrowser(MainWindow MainLoc)
        {
            InitializeComponent();
        }

        public void AuthenticateFacebook()
        {
        }
    }
}
