/*
 * Builds the main window around a sample Person, wrapping it in a PersonViewModel that becomes the
 * window's Content.
 */
using System.Windows;

using DemoExtendedBoundFields.ViewModels;
using DemoExtendedBoundFields.Models;
using DemoExtendedBoundFields.TempDataClasses;

namespace DemoExtendedBoundFields
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

            Person p = new Person();
            p.FirstName = "bob";
            p.LastName = "jones";

            PersonViewModel vmodel = new PersonViewModel(p);

            // Setting Content to a view model rather than a control leaves its rendering to WPF's
            // content presentation.
            Content = vmodel;
        }
    }
}
