using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalmeRo.Pro.Models;

namespace CalmeRo.Pro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgreePage : ContentPage
    {
        public AgreePage()
        {
            InitializeComponent();
        }

        private async void Agree_Clicked(object sender, EventArgs e)
        {
            new SaveSettings().HideAgreePage = true;
            // On the first start this page is the root: the app goes on as it does on a later
            // start. Opened from the menu, it goes back.
            if (Navigation.NavigationStack[0] == this)
                Application.Current.MainPage = new NavigationPage(new MainPage());
            else
                await Navigation.PopAsync();
        }
    }
}
