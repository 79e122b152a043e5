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
            // Remembers the last key pressed with Alt (Key.None for any other key) so Closing can
            // tell whether Alt+F4 started the close.
            key = e.SystemKey;
        }

        /// <summary>
        /// SystemKey is F4 only when F4 was pressed with Alt, so only that close is cancelled.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            //「Alt」+「F4」が押された
            if (key == Key.F4)
            {
                //キーバッファクリア
                key = Key.None;

                //強制終了キャンセル
                e.Cancel = true;
            }
        }
    }
}
