using System.Windows;

namespace PhysicsIxbelia
{
    /// <summary>
    /// Логика взаимодействия для App.xaml
    /// </summary>
    public partial class App : Application
    {
    }

}
