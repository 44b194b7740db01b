/*
 * Application-level click handlers: each casts the clicked element's DataContext to
 * IEntityViewModel, then commits or rolls back that view model's edits.
 */
using System.Windows;

using DemoExtendedBoundFields.ViewModels;

namespace DemoExtendedBoundFields
{
    public partial class App : Application
    {
        private void Commit_Click(object sender, RoutedEventArgs e)
        {
            ((IEntityViewModel)((FrameworkElement)sender).DataContext).CommitValues();
        }

        private void RollBack_Click(object sender, RoutedEventArgs e)
        {
            ((IEntityViewModel)((FrameworkElement)sender).DataContext).RollBackValues();
        }
    }
}
