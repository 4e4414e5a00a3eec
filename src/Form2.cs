using System.Windows.Forms;

namespace WindowsFormsApplication14
{
    public partial class Form2 : Form
    {
        /// <summary>
        /// Shows the recipients and the subject before Form1 sends the mail. The cancel flag
        /// arrives by value and cannot be handed back, so the dialog has only Aceptar.
        /// </summary>
        public Form2(string destinatarios, string asunto, bool cancelar)
        {
            InitializeComponent();
            txtDestinatarios.Text = destinatarios;
            txtAsunto.Text = asunto;
        }
    }
}
