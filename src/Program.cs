using System;
using System.Windows.Forms;

namespace WindowsFormsApplication14
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            //Crear el objeto form1 y ejecutarlo
            if (args.Length >= 1)
            {
                // Form1 needs at least the report path; with no argument only the message box
                // is shown and nothing opens.
                Application.Run(new Form1(args));
            }
            else
                MessageBox.Show("Argumentos Incorrectos", "Visor de Reportes");
               
         }
    }
}
