using System;
using System.Windows.Forms;

namespace Flounder
{
    /// <summary>
    /// 起動
    /// </summary>
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイント
        /// </summary>
        /// <param name="args">起動時引数リスト</param>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new fmMain(false, args));
        }
    }
}
