using System;
using System.Windows.Forms;

namespace visual
{
    public static class Program
    {
        /// <summary>
        /// Opens the main window on the layers file named by the first argument.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm(args[0]));
        }
    }
}
