/*
 * A content page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalmeRo.Pro.Views {
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage {
        public AboutPage() {
            // Loads the XAML-declared controls; they are unusable before this call.
            this.InitializeComponent();
        }
    }
}
