using System.Windows;
using System.Windows.Controls;
using System.CodeDom.Compiler;

namespace Restore.View
{
    /// <summary>
    /// Interaction logic for RestoreView.xaml
    /// </summary>
    [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    public partial class RestoreView : Window
    {
        public RestoreView()
        {
            this.InitializeComponent();
        }

        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selectedItems = this.ListView.SelectedItems;
        }
    }
}
