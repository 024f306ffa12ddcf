/*
 * Code-behind for the restore window. The constructor builds the controls declared in the XAML,
 * and a selection handler reads the settings list's selected items.
 */
using System.Windows;
using System.Windows.Controls;

namespace Restore.View
{
    /// <summary>
    /// Interaction logic for RestoreView.xaml
    /// </summary>
    public partial class RestoreView : Window
    {
        public RestoreView()
        {
            this.InitializeComponent();
        }

        private void SettingListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selectedItems = this.SettingListView.SelectedItems;
        }
    }
}
