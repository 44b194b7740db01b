using System.Windows;

namespace DemoExtendedBoundFields
{
    public partial class App : Application
    {
    }
}
