/*
 * Shows the main window only when this process gets a named mutex built from the product version,
 * so a second launch of the same version exits without a window.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace RalvoNex
{
    static class program
    {
        static Mutex SMutex;

        /// <summary>
        /// Funkcija od koje se zapocinje izvodjenje aplikacije.
        /// </summary>
        [STAThread]
        static void Main()
        {
            string appName = "RalvoNex Manager v" + Application.ProductVersion;
            SMutex = new Mutex(true, appName);
            // The zero timeout makes WaitOne return at once, and it only succeeds when this
            // process owns the mutex.
            if (SMutex.WaitOne(0, false))
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new form_main());
            }
        }
    }
}
