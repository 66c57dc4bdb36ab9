using System;
using System.Windows.Forms;

namespace TodoTool {
    static class Program {
        /// <summary>
        /// The command line; FormMain_Load opens the file named first, if any.
        /// </summary>
        internal static string[] Arguments = new string[0];

        [STAThread]
        static void Main(string[] args) {
            Arguments = args;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormMain());
        }
    }
}
