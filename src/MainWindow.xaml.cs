/*
 * Start window with two handlers: one opens the ScheduleCreating window and then closes this one,
 * and the other shuts down the whole application.
 */
using System.Windows;

namespace PhysicsIxbelia
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void ShowScheduleCreating(object sender, RoutedEventArgs e)
        {
            ScheduleCreating scheduleCreating = new ScheduleCreating();
            scheduleCreating.Show();
            this.Close();
        }

        private void CloseProgram(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }
    }
}
