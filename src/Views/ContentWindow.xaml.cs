/*
 * A window whose size is copied from the ViewModelBase set as its DataContext; Width and Height
 * are read only when the DataContext changes, so later edits to them do not resize the window.
 */
using Evleria.Quavolio.SearchPlugin.Models;
using Evleria.Quavolio.SearchPlugin.Viewmodels;

using System.Windows;
using System.Windows.Interop;

namespace Evleria.Quavolio.SearchPlugin.Views
{
    /// <summary>
    /// Interaction logic for ContentWindow.xaml
    /// </summary>
    public partial class ContentWindow : Window
    {
        public ContentWindow()
        {
            InitializeComponent();
            DataContextChanged += ContentWindow_DataContextChanged;
        }

        private void ContentWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Any other DataContext, including null when it is cleared, leaves the size unchanged.
            if (e.NewValue is ViewModelBase viewmodel)
            {
                Width = viewmodel.Width;
                Height = viewmodel.Height;
            }
        }
    }
}
