/*
 * Starts the editor. It sets the WinForms rendering defaults, hands the command-line arguments to
 * IDE, and installs a UI-thread exception handler that shows the message in UnhandledErrorForm and
 * then exits. It refuses to run unless the registry reports .NET Framework 3.5 installed, and only
 * then opens formIDE.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using FENLEVIA.Karvonite.Modeling;
using PersistenceModelEditor.Presentation;
using Microsoft.Win32;

namespace PersistenceModelEditor
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string [] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            IDE.Args = args;

            // Registered before Application.Run, so exceptions on the message loop reach it; only
            // the message is shown, not the stack trace.
            Application.ThreadException += delegate(object sender, ThreadExceptionEventArgs e)
            {
                var unhandledErrorForm = new UnhandledErrorForm();
                unhandledErrorForm.tbError.Text = e.Exception.Message;
                unhandledErrorForm.ShowDialog();
                Application.Exit();
            };

            if (!IsNetfx35Installed())
            {
                Dialogs.ShowMessage("Persistence Model Editor requires the .NET Framework 3.5 installed.", MessageBoxIcon.Asterisk);
                return;
            }

            Application.Run(new formIDE());
        }
        internal static bool IsNetfx35Installed()
        {
            // An absent NDP v3.5 key or Install value means not installed; only a value of 1
            // counts.
            var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v3.5");
            if (key == null) return false;

            var value = key.GetValue("Install");
            key.Close();
            if (value == null) return false;

            return (int)value == 1;
        }
    }
}
