using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELNEREN.Patient.Views.VideoChat
{
    /// <summary>
    /// Class of video chat view.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoChat : ContentPage
    {
        public VideoChat()
        {
            // Loads the XAML layout: full-page VideoChatEx, navigation bar hidden.
            InitializeComponent();
        }
    }
}
