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
                Application.Run(UpdateManagerForm.MainForm);
            }
        }
    }
}
