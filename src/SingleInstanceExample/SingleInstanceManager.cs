using System;
using Microsoft.VisualBasic.ApplicationServices;
using BackupTool;

namespace SingleInstanceExample
{
    /// <summary>
    /// 多重起動防止用のクラス
    /// </summary>
    public sealed class SingleInstanceManager
        : WindowsFormsApplicationBase
    {
        // メイン関数
        [STAThread]
        public static void Main(string[] args)
        {
            // Only the first command-line argument is kept, as the password; with no arguments it
            // is empty.
            new SingleInstanceManager(args.Length > 0 ? args[0] : string.Empty).Run(args);
        }

        private string Password = string.Empty;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SingleInstanceManager(string arg)
        {
            // 多重起動防止用のアプリケーションを作成する
            IsSingleInstance = true;
            Password = arg;
        }


        /// <summary>
        /// グローバルアプリケーションクラス
        /// </summary>
        public App1 Application { get; private set; }


        /// <summary>
        /// Builds the WPF application, applies the role and runs it on this thread; Run blocks
        /// until the application exits.
        /// </summary>
        protected override bool OnStartup(
            StartupEventArgs e)
        {
            this.Application = new App1();
            this.Application.SetRole(Password);
            // アプリケーションの作成
            this.Application.Run();

            // 二つ目以降の引数はいらない (多重起動防止処理を終了)
            return false;
        }

        /// <summary>
        /// A second start is handed here; the open dialog is restored and brought forward.
        /// </summary>
        protected override void OnStartupNextInstance(
            StartupNextInstanceEventArgs eventArgs)
        {
            base.OnStartupNextInstance(eventArgs);
            Application.Activate();
        }
    }

}
