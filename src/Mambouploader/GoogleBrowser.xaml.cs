// Stand-in for Google's sign-in, a sign-in service that is not rebuilt here: it signs nobody in.
using System.Windows;

namespace SmugmugUploader.GoogleLogin
{
    public partial class GoogleBrowser : Window
    {
        public GoogleBrowser(MainWindow MainLoc)
        {
            InitializeComponent();
        }

        public void GoogleAuthentication()
        {
        }
    }
}
