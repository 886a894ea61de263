using System;
using System.Windows.Forms;
using ADMIN;

namespace IP_Konfig
{
    static class Program
    {
        /// <summary>
        /// Start programu: INIT, okno główne, a po jego zamknięciu zapis Config.ini.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            INIT.INITIALIZE();
            Application.Run(new Form1());
            INIT.Exit(true);
        }
    }
}
