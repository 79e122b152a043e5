using System.Windows;
using System.Windows.Input;
using System.ComponentModel;

namespace BackupTool.View
{
    /// <summary>
    /// Interaction logic for BackupItemView.xaml
    /// </summary>
    public partial class BackupItemView : Window
    {
        Key key;

        public BackupItemView()
        {
            InitializeComponent();
        }


        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Remembers the last key pressed so Closing can tell whether Alt+F4 started the close.
            key = e.Key;
        }

        /// <summary>
        /// Key.System is what WPF reports for keys pressed with Alt, so any close that follows such
        /// a key is cancelled.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            //「Alt」+「F4」が押された
            if (key == Key.System)
            {
                //キーバッファクリア
                key = Key.None;

                //強制終了キャンセル
                e.Cancel = true;
            }
        }
    }
}
