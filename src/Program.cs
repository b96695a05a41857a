using System;
using System.Linq;
using System.Windows.Forms;

namespace BT60Setting
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            ApplicationContext context = new ApplicationContext(new ComSetting());
            // Under Mono a message box that opens after the COM port window has closed takes the
            // quit message with it, and the program would go on with no window. This ends the
            // program once that window is gone and no dialog is open.
            Timer timer = new Timer();
            timer.Tick += delegate
            {
                if (context.MainForm.IsDisposed && !Application.OpenForms.Cast<Form>().Any(f => f.Modal))
                {
                    timer.Stop();
                    context.MainForm = null;
                    Application.ExitThread();
                }
            };
            timer.Start();
            Application.Run(context);
        }
    }
}
