/*
 * Hosts the app shell: the detail pane starts on ConvertPage inside a navigation stack, and
 * selecting a menu entry creates its TargetType page, pushes it, closes the menu and clears the
 * selection.
 */
using System;
using CYNERO.Programming;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalmeRo.Pro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : MasterDetailPage
    {
        public MainPage()
        {
            InitializeComponent();
            ItemsPage.ListView.ItemSelected += ListView_ItemSelected;
            Detail = new NavigationPage(new ConvertPage());
        }

        private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            MasterDetailMenuItems item = e.SelectedItem as MasterDetailMenuItems;
            if (item == null)
                return;

            await Detail.Navigation.PushAsync((Page)Activator.CreateInstance(item.TargetType));
            IsPresented = false;
            // Clearing the selection raises ItemSelected again with null, which the null check
            // ignores, and lets the same entry be chosen again.
            ItemsPage.ListView.SelectedItem = null;
        }

        private void MenuClicked(object sender, EventArgs e)
        {
            IsPresented = true;
        }
    }
}
