using System.Windows.Forms;

namespace WindowsFormsApplication14
{
    public partial class Form2 : Form
    {
        /// <summary>
        /// Shows the recipients and the subject before Form1 sends the mail; Form1 reads the
        /// choice from the dialog result: Aceptar sends, Cancelar or closing sends nothing.
        /// </summary>
        public Form2(string destinatarios, string asunto, bool cancelar)
        {
            InitializeComponent();
            txtDestinatarios.Text = destinatarios;
            txtAsunto.Text = asunto;
        }
    }
}
