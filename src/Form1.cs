/*
 * Opens a Crystal Reports file in the viewer and fills its parameters from command-line arguments.
 * It can also export the filled report to PDF, then either mail it or open it. The arguments
 * constructor stores and optionally shows the arguments, and Form1_Load reads them by position. A
 * positive or negative document number picks one of two parameter sets. When there is a nonzero
 * number and a third argument, the PDF is exported. Mailing uses App.config settings, waits for a
 * Form2 dialog and goes through sendMailSMTP; otherwise the PDF path goes to Process.Start, and in
 * both cases the form then closes.
 */
using System;
using System.Windows.Forms;
using System.Net.Mail;
using System.Configuration;

namespace WindowsFormsApplication14
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Set only when the marker file is found in the arguments constructor; when true, the
        /// arguments and the mail settings are shown in message boxes.
        /// </summary>
        bool _debug = false;
        int EstaEmpresa = 1;
        /// <summary>
        /// Company name used as the PDF subfolder; while empty, Path.Combine returns the base
        /// folder itself, so PDFs land directly in it.
        /// </summary>
        string EstaEmpresaNombre = "";
        /// <summary>
        /// Form1_Load reads this array, so the form must be built through the arguments
        /// constructor, which is the only place that sets it.
        /// </summary>
        string[] _args;

        public Form1()
        {
            // A failure in InitializeComponent is only shown in a message box, not rethrown, so
            // construction still completes.
            try
            {
                InitializeComponent();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        public Form1(string[] args):this()
        {
            _args = args;

            // The marker file is looked up relative to the process's current directory.
            if ( System.IO.File.Exists("aprepviewCS.deb")) 
            { 
                _debug = true; 
                MessageBox.Show( "Debug = Verdadero"); 
            }
            if (!_debug) return;

            // Lists each argument with its index; for example, two arguments give the lines
            // [0]path and [1]150.
            string strargs = string.Empty;
            int idx = 0;
            foreach (var x in _args)
            {
                strargs = strargs +"\n\r [" + idx.ToString() +"]" + x;
                idx++;
            }
            MessageBox.Show(strargs);
        }

        /// <summary>
        /// Returns true once Send completes, and false after showing the error for any exception
        /// thrown while building or sending. The using declarations dispose the message and client
        /// when the method ends, which also releases the attached file.
        /// </summary>
        private bool sendMailSMTP(string nombreRemitente,
            string emailRemitente,
            string smtpServer, 
            string smtpUser, string smtpPassUser, 
            bool useSsl, int portSsl,
            string emailDestinatario,
            string asunto,
            string cuerpoMensaje,
            string archivoAdjunto              
            )
        {
            try
            {
                //Configuramos donde se envia
                using MailMessage email = new MailMessage();
                email.From = new MailAddress(emailRemitente);

                //Este codigo reemplaza el salto de linea del sistema operativo, por un salto html <br />
                string sTEXTO = cuerpoMensaje.Replace("\r\n", "<br />");

                // Este segmento de codigo setea el cuerpo del mensaje por su propiedad Body
                email.Body = sTEXTO;

                //Aqui definimos que el texto es tipo HTML, con esto le podemos dar otro color de letra, etc
                email.IsBodyHtml = true;

                //Aqui especificamos a quien se le envia el correo
                char charSeparador = System.Convert.ToChar(";");
                // Recipients are separated by semicolons; a list with two addresses and a blank
                // entry between them adds only the two trimmed addresses.
                string[] arraymailto = emailDestinatario.Split(charSeparador);
                foreach (string s in arraymailto)
                {
                    if (s.Trim() != string.Empty) email.To.Add(s.Trim());
                }

                // Aqui guardo el asunto en la propiedad subject
                    email.Subject = asunto;

                // Agrego el archivo adjunto
                    email.Attachments.Add(new Attachment(archivoAdjunto));

                // Configuramos el cliente smpt con puerto, ssl, host, credenciales.
                using SmtpClient smtp = new SmtpClient(smtpServer);

                smtp.EnableSsl = useSsl;
                // The port is set only when SSL is on; without SSL the client keeps its own
                // default port.
                if (smtp.EnableSsl) smtp.Port = portSsl;

                // Default credentials are turned off so that the configured user and password
                // below are sent instead.
                smtp.UseDefaultCredentials = false;

                //Credenciales de usuario 
                smtp.Credentials = new System.Net.NetworkCredential(smtpUser, smtpPassUser);

                smtp.Send(email);

                return true;
            }
            catch(Exception e)
            {
                MessageBox.Show(e.Message, "MailPresupuestoAdapter->sendMail");

                return false;
            }

        }

        /// <summary>
        /// Arguments by position: [0] report file, [1] document number, [2] recipients, [3] label
        /// used as file name, subject fallback and body text, [4] company id, [5] company name.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            // With exactly one argument the report is shown as it is, with no parameters or
            // database logon.
            if (_args.Length == 1)
            {
                var ruta2 = _args[0];
                CrystalDecisions.CrystalReports.Engine.ReportDocument crystalReport2 = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                crystalReport2.Load(ruta2);

                crystalReportViewer1.ReportSource = crystalReport2;
                crystalReportViewer1.Refresh();
            }

            if (_args.Length <= 1) return;
            Int32 idComprobante;

            // A non-numeric second argument leaves res false, and then no report is loaded at all.
            bool res = Int32.TryParse(_args[1].ToString(), out idComprobante);
            string logMail = "";
            string tmp = "";
            string mensaje = "Comprobante Enviado";
            var ruta = _args[0];

            if (_args.Length > 5)
            {
                // Convert.ToInt16 throws on a non-numeric or out-of-range id, and nothing here
                // catches it.
                EstaEmpresa = Convert.ToInt16(_args[4]);
                EstaEmpresaNombre = _args[5];
            }

            if (res)
            {
                CrystalDecisions.CrystalReports.Engine.ReportDocument crystalReport = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                if (idComprobante > 0)
                {
                    crystalReport.Load(ruta);
                    // A positive number selects a single document: the main report gets the
                    // company, the number and fixed flags, and the subreports at indices 1 and 2
                    // get the same number.
                    crystalReport.SetParameterValue("@Id_Empresa", EstaEmpresa);
                    crystalReport.SetParameterValue("@N_AsientoGlobal", idComprobante);
                    crystalReport.SetParameterValue("@Flag_Terceros", 1);
                    crystalReport.SetParameterValue("@Flag_Proforma", 0);
                    crystalReport.SetParameterValue("@Flag_Rendicion", 0);
                    crystalReport.SetParameterValue("@N_AsientoGlobal", idComprobante, crystalReport.Subreports[1].Name.ToString());
                    crystalReport.SetParameterValue("@N_AsientoGlobal", idComprobante, crystalReport.Subreports[2].Name.ToString());
                    crystalReport.SetDatabaseLogon("DB_USER", "DB_PASSWORD");

                    crystalReportViewer1.ReportSource = crystalReport;
                    crystalReportViewer1.Refresh();
                }
                if (idComprobante < 0)
                {
                    crystalReport.Load(ruta);
                    crystalReport.SetParameterValue("@Id_Cliente", 0);
                    crystalReport.SetParameterValue("@Desde", "01/01/2001");
                    crystalReport.SetParameterValue("@Hasta", "01/01/2019");
                    crystalReport.SetParameterValue("@Comp", "X");
                    // A negative number is negated for both range bounds; for example, -150
                    // becomes 150 for start and end, so the range holds that one number. The other
                    // parameters are fixed values.
                    crystalReport.SetParameterValue("@Numero_Desde", idComprobante * (-1));
                    crystalReport.SetParameterValue("@Numero_Hasta", idComprobante * (-1));
                    crystalReport.SetParameterValue("@Importe", "");
                    crystalReport.SetParameterValue("@Id_Empresa", EstaEmpresa);
                    crystalReport.SetDatabaseLogon("DB_USER", "DB_PASSWORD");

                    crystalReportViewer1.ReportSource = crystalReport;
                    crystalReportViewer1.Refresh();
                }
                // Number 0 loads no report, so there is nothing to export or mail.
                if ((_args.Length > 2) && idComprobante != 0)
                {
                    // The default file name is the number as text, for example 150, or -150 in the
                    // negative case.
                    var sNroReporte = idComprobante.ToString();
                    if (_args.Length > 3)
                    {
                        // A fourth argument replaces the file name and becomes the body heading
                        // and the subject fallback.
                        sNroReporte = _args[3];
                        tmp = _args[3];
                        mensaje = tmp;
                        string firmaemail = string.Empty;
                        try
                        {
                            // A missing or unreadable signature file leaves the signature empty
                            // instead of failing.
                            firmaemail = System.IO.File.ReadAllText("Firma.txt", System.Text.Encoding.UTF8);
                        }
                        catch { }
                        // The body is sent as HTML, so lowercase acute vowels and ñ are turned
                        // into entities; capital letters pass through unchanged.
                        string hfirmaemail = firmaemail.Replace("á", "&aacute;").Replace("é", "&eacute;").Replace("í", "&iacute;").Replace("ó", "&oacute;").Replace("ú", "&uacute;").Replace("ñ", "&ntilde;");
                        // With only three arguments logMail stays empty, so the mail body is
                        // empty.
                        logMail = "Se adjunta comprobante "+tmp+"  de acuerdo a lo normado por la Resolución General AFIP 3749/2015. <br />Se solicita confirmar la recepción del presente. <br /> " + hfirmaemail;
                    }

                    // PDFs go to a per-company subfolder that is created on demand; for example,
                    // label 150 yields 150.PDF inside it.
                    var verDir = System.IO.Path.Combine("c:\\zaltano_update\\", EstaEmpresaNombre);
                    if (!System.IO.Directory.Exists(verDir)) System.IO.Directory.CreateDirectory(verDir);
                    var verNro = System.IO.Path.Combine(verDir, sNroReporte+".PDF");

                    // The export happens before the recipient check, so a PDF is written even when
                    // no mail or viewer follows.
                    crystalReport.ExportToDisk(CrystalDecisions.Shared.ExportFormatType.PortableDocFormat, verNro);

                    string emailTO = _args[2];
                    string pathToAttach = verNro;

                    // An empty third argument skips the whole mail-or-open step, and the report
                    // stays in the viewer.
                    if (emailTO != string.Empty)
                    {

                        // Only the exact setting value POP takes the mail path; any other value,
                        // or a missing key, opens the PDF instead.
                        if (ConfigurationManager.AppSettings["TipoServidor"] == "POP")
                        {

                            bool mailEnviado = false;

                            //Configuracion de variables  
                            string p_Asunto = System.Configuration.ConfigurationManager.AppSettings["Asunto"];
                            string p_Cuerpo_Mensaje = logMail;
                            string p_nombreRemitente = System.Configuration.ConfigurationManager.AppSettings["NombreRemitente"];
                            string p_email_remitente = System.Configuration.ConfigurationManager.AppSettings["EmailRemitente"];

                            string p_SmtpNombreServidor = System.Configuration.ConfigurationManager.AppSettings["SmtpServer"];
                            string p_SmtpUsuario = System.Configuration.ConfigurationManager.AppSettings["SmtpUsuario"];
                            string p_SmtpPassUsuario = System.Configuration.ConfigurationManager.AppSettings["SmtpPassWord"];
                            bool p_UsaSSL = false;
                            // A missing Asunto key yields null, which is not equal to the empty
                            // string, so the label is not substituted.
                            if (p_Asunto == string.Empty) p_Asunto = tmp;
                            // SSL is on only for the exact value 1.
                            if (System.Configuration.ConfigurationManager.AppSettings["UsaSSL"] == "1") p_UsaSSL = true;
                            int p_puertoSSL = int.Parse(System.Configuration.ConfigurationManager.AppSettings["puertoSSL"].Trim());
                            // puertoSSL is the port used with SSL; zero or less skips the mail,
                            // a missing or non-numeric value throws.
                            if (p_puertoSSL > 0)
                            {
                                // Debug view of the mail settings; the password is left out.
                                if(_debug)
                                MessageBox.Show( 
                                    "nombreRemitente:"+p_nombreRemitente 
                                    + "\nemailRemitente:"+p_email_remitente 
                                    + "\nsmtpServer:" + p_SmtpNombreServidor
                                    + "\nsmtpUsuario:"+p_SmtpUsuario
                                    + "\nbUsaSSL:"+p_UsaSSL 
                                    + "\npuertoSSL:" + p_puertoSSL 
                                    + "\nmailTo:" + emailTO 
                                    + "\nasunto:" + p_Asunto 
                                    + "\ncuerpo:" + logMail 
                                    + "\nattach" + pathToAttach
                                    + "\n" 
                                    );


                                bool bCancel = false;
                                using Form frmConfigMail = new Form2(_args[2], p_Asunto, bCancel);

                                // ShowDialog blocks until Form2 closes; the mail is sent only
                                // afterwards, and only if it was not cancelled.
                                bCancel = frmConfigMail.ShowDialog(this) == DialogResult.Cancel;

                                if (!bCancel)
                                {
                                    // Uses the recipients, subject and body worked out above; a
                                    // send failure is already reported inside sendMailSMTP.
                                    mailEnviado = sendMailSMTP(p_nombreRemitente
                                        , p_email_remitente
                                        , p_SmtpNombreServidor
                                        , p_SmtpUsuario
                                        , p_SmtpPassUsuario
                                        , p_UsaSSL
                                        , p_puertoSSL
                                        , emailTO
                                        , p_Asunto
                                        , p_Cuerpo_Mensaje
                                        , pathToAttach
                                        );
                                }
                            }
                        }
                        else  
                            System.Diagnostics.Process.Start(verNro);
                        // The form closes after the mail dialog or opening the PDF; with an empty
                        // recipient it stays open showing the report.
                        Close();  
                    }
                }
            }
        }
    }
}
