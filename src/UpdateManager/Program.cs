using System;
using System.Windows.Forms;

namespace UpdateManager
{
    /// <summary>
    /// アプリケーションのエントリポイント
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The one model is initialised before the main form exists and disposed after it closes.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            using (UpdateManagerModel model = new UpdateManagerModel())
            {
                UpdateManagerForm.Model = model;
                model.Initialize();
                UpdateManagerForm.MainForm = new HiddenForm();
                try
                {
                    Application.Run(UpdateManagerForm.MainForm);
                }
                catch (ObjectDisposedException)
                {
                    // Under Mono a main form that closes in its Load (another instance holds the
                    // server) is disposed before Run shows it.
                    if (!UpdateManagerForm.MainForm.IsDisposed)
                    {
                        throw;
                    }
                }
            }
        }
    }
}
