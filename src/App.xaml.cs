/*
 * Hosts the WPF application: a role is chosen from a launch password before Run, startup builds
 * the restore model with that role, and Activate brings the main window forward when another
 * launch is redirected here.
 */
using System.Windows;

namespace Restore
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// Stays empty unless SetRole matched a known password, and is read only once, in
        /// OnStartup.
        /// </summary>
        private string role = string.Empty;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public App()
            :base()
        {

        }

        /// <summary>
        /// リストアツール最前面表示
        /// </summary>
        public void Activate()
        {

            // 最小化されてたら元に戻す
            if (MainWindow.WindowState == WindowState.Minimized)
            {
                // The window is restored from minimized first, so that Activate has a visible
                // window to bring forward.
                MainWindow.WindowState = WindowState.Normal;
            }

            // 他のアプリを復帰させて重複起動してきたアレにフォーカスアクティブにする
            MainWindow.Activate();

        }

        /// <summary>
        /// Must be called before Run, since OnStartup reads role then. The match is exact and
        /// case-sensitive, so null, empty or any other text such as "usertool" leaves role
        /// unchanged.
        /// </summary>
        public void SetRole(string password)
        {
            if (!string.IsNullOrEmpty(password))
            {
                // パスワード文字チェック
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

            Model.RestoreModel model = new Model.RestoreModel(role);
        }
        protected override void OnExit(ExitEventArgs e)
        {
            base.OnExit(e);
        }

    }
}
