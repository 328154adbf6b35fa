/*
 * Starts the Windows Forms application with visual styles on and runs Form1 as the main window
 * until it closes.
 */
using System;
using System.Windows.Forms;

namespace palinka
{
    public static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
