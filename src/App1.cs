/*
 * WPF application object that takes a role from a start password, restores and focuses its window
 * when asked, and on startup builds the backup model with that role and then shuts down. SetRole
 * must run before startup, because OnStartup reads the role.
 */
using System.Windows;
using BackupTool.Model;
using BackupTool.View;




namespace BackupTool
{
    public class App1 : Application
    {
        /// <summary>
        /// Stays empty unless SetRole recognizes the password.
        /// </summary>
        private string role = string.Empty;
        public void Activate()
        {
            if (MainWindow.WindowState == WindowState.Minimized)
            {
                MainWindow.WindowState = WindowState.Normal;
            }

            MainWindow.Activate();
        }       
        

        /// <summary>
        /// Only the two exact, case-sensitive passwords change the role. Null, empty or any other
        /// value leaves the previous role in place.
        /// </summary>
        public void SetRole(string password)
        {
            if (!string.IsNullOrEmpty(password))
            {
                if (password == "UserTool")
                {
                    role = "User";
                }
                else if (password == "ServiceTool")
                {
                    role = "Maintenance";
                }
            }
        }        

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);            
            // The role is read here, so any SetRole call made after Run has no effect.
            var backupModelObj = new BackupItemModel(role);            
            // The dialog is closed, or never opened when setup failed; with no window left open
            // the application would otherwise keep running.
            Shutdown();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            base.OnExit(e);            
        }
    }
}
