using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

public class Form1Tests
{
    static readonly string config = File.ReadAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
    static bool cancel;

    // Each test starts from the shipped settings, in a fresh working directory holding a
    // stand-in report whose subreports are Sub0, Sub1 and Sub2.
    public Form1Tests()
    {
        cancel = false;
        File.WriteAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, config);
        Reload();
        var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(dir);
        Directory.SetCurrentDirectory(dir);
        File.WriteAllText("r.rpt", "Sub0\nSub1\nSub2\n");
    }

    static void Set(string key, string value)
    {
        var settings = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
        settings.AppSettings.Settings[key].Value = value;
        settings.Save();
        Reload();
    }

    // Mono's RefreshSection does nothing: dropping its cached configuration makes it read the
    // file again.
    static void Reload()
    {
        ConfigurationManager.RefreshSection("appSettings");
        var system = typeof(ConfigurationManager).GetProperty("ConfigurationSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        system.GetType().GetField("cfg", BindingFlags.NonPublic | BindingFlags.Instance)?.SetValue(system, null);
    }

    // Runs Program.Main; a timer closes the newest open window at each tick, as a user
    // would, with its accept button unless cancel is set, and each window closed that way is
    // returned with every text it showed. A window that closes by itself is not in the list.
    static List<(string Type, string Texts)> Run(params string[] args)
    {
        var closed = new List<(string, string)>();
        var timer = new System.Windows.Forms.Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            var form = Application.OpenForms.Cast<Form>().LastOrDefault();
            if (form == null) return;
            closed.Add((form.GetType().Name, Texts(form)));
            if (form.AcceptButton == null || cancel) form.Close();
            else form.AcceptButton.PerformClick();
        };
        timer.Start();
        typeof(WindowsFormsApplication14.Form1).Assembly.GetType("WindowsFormsApplication14.Program")
            .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
        timer.Stop();
        return closed;
    }

    static string Texts(Control control)
    {
        var message = control.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
        return control.Text + "\n" + message?.GetValue(control) + string.Concat(control.Controls.Cast<Control>().Select(c => "\n" + Texts(c)));
    }

    static bool Accepts(int port)
    {
        try { new TcpClient("127.0.0.1", port).Close(); return true; }
        catch (SocketException) { return false; }
    }

    // The base64 content of one MIME part, after its headers.
    static byte[] Content(string part)
    {
        return Convert.FromBase64String(part.Split(new[] { "\n\n" }, 2, StringSplitOptions.None)[1]);
    }

    [Fact]
    public void NoArgumentShowsOnlyTheMessage()
    {
        var closed = Run();
        Assert.Equal("MessageBoxForm", Assert.Single(closed).Type);
        Assert.Contains("Visor de Reportes\nArgumentos Incorrectos", closed[0].Texts);
    }

    [Fact]
    public void ReportPathAloneIsShownWithoutParameters()
    {
        var closed = Run("r.rpt");
        Assert.Equal("Form1", Assert.Single(closed).Type);
        Assert.Contains("Report: r.rpt", closed[0].Texts);
        Assert.DoesNotContain(" = ", closed[0].Texts);
    }

    [Fact]
    public void PositiveNumberViewsTheAccountingEntry()
    {
        var shown = Assert.Single(Run("r.rpt", "125")).Texts.Split('\r', '\n');
        foreach (var line in new[] { "Report: r.rpt", "Logon: DB_USER", "@Id_Empresa = 1", "@N_AsientoGlobal = 125",
            "Sub1: @N_AsientoGlobal = 125", "Sub2: @N_AsientoGlobal = 125", "@Flag_Terceros = 1", "@Flag_Proforma = 0", "@Flag_Rendicion = 0" })
            Assert.Contains(line, shown);
        Assert.DoesNotContain(shown, line => line.StartsWith("Sub0:"));
    }

    [Fact]
    public void NegativeNumberSelectsOneDocument()
    {
        var shown = Assert.Single(Run("r.rpt", "-125")).Texts;
        Assert.Contains("@Numero_Desde = 125\r\n@Numero_Hasta = 125", shown);
        Assert.Contains("@Id_Empresa = 1", shown);
    }

    [Fact]
    public void NumberThatIsNotANumberOrZeroLoadsNothing()
    {
        var closed = Run("r.rpt", "abc");
        Assert.Equal("Form1", Assert.Single(closed).Type);
        Assert.DoesNotContain("Report:", closed[0].Texts);
        closed = Run("r.rpt", "0", "uno@localhost", "Factura");
        Assert.Equal("Form1", Assert.Single(closed).Type);
        Assert.False(Directory.Exists("c:\\zaltano_update\\"));
    }

    [Fact]
    public void EmptyRecipientExportsThePdfAndStaysOpen()
    {
        Assert.Equal("Form1", Assert.Single(Run("r.rpt", "125", "", "Factura", "7", "Empresa")).Type);
        var pdf = File.ReadAllText(Path.Combine("c:\\zaltano_update\\", "Empresa", "Factura.PDF"));
        Assert.StartsWith("%PDF-", pdf);
        Assert.Contains("(@Id_Empresa = 7)", pdf);
    }

    [Fact]
    public void DebugFileListsTheArguments()
    {
        Assert.Equal(new[] { "Form1" }, Run("r.rpt", "abc").Select(w => w.Type));
        File.WriteAllText("aprepviewCS.deb", "");
        var closed = Run("r.rpt", "abc");
        Assert.Equal(new[] { "MessageBoxForm", "MessageBoxForm", "Form1" }, closed.Select(w => w.Type));
        Assert.Contains("Debug = Verdadero", closed[0].Texts);
        Assert.Contains("[0]r.rpt\n\r [1]abc", closed[1].Texts);
    }

    [Fact]
    public void MailReachesEveryRecipientWithThePdf()
    {
        File.WriteAllText("Firma.txt", "áéíóúñ Á");
        var smtp = Process.Start("/usr/bin/python3", "-m aiosmtpd -n -l 127.0.0.1:25 -c aiosmtpd.handlers.Mailbox mail");
        try
        {
            for (int i = 0; i < 50 && !Accepts(25); i++) Thread.Sleep(200);
            cancel = true;
            Assert.Equal("Form2", Assert.Single(Run("r.rpt", "125", "uno@localhost", "Factura")).Type);
            Assert.Empty(Directory.GetFiles(Path.Combine("mail", "new")));
            cancel = false;
            var closed = Run("r.rpt", "125", "uno@localhost; dos@localhost", "Factura", "7", "Empresa");
            Assert.Equal("Form2", Assert.Single(closed).Type);
            Assert.Contains("uno@localhost; dos@localhost", closed[0].Texts);
            Assert.Contains("\nFactura\n", closed[0].Texts);
            var mail = File.ReadAllText(Directory.GetFiles(Path.Combine("mail", "new")).Single()).Replace("\r\n", "\n");
            Assert.Contains("\nX-RcptTo: uno@localhost, dos@localhost\n", mail);
            Assert.Contains("\nSubject: Factura\n", mail);
            var parts = mail.Split(new[] { "--" + Regex.Match(mail, "boundary=(\\S+)").Groups[1].Value }, StringSplitOptions.None);
            var body = Encoding.UTF8.GetString(Content(parts[1]));
            Assert.StartsWith("Se adjunta comprobante Factura ", body);
            Assert.EndsWith("&aacute;&eacute;&iacute;&oacute;&uacute;&ntilde; Á", body);
            Assert.Contains("filename=Factura.PDF", parts[2]);
            var pdf = Encoding.ASCII.GetString(Content(parts[2]));
            Assert.Contains("(@Id_Empresa = 7)", pdf);
        }
        finally
        {
            smtp.Kill();
        }
    }

    [Fact]
    public void SslMailGoesToThePortThatPuertoSslGives()
    {
        Set("UsaSSL", "1");
        Set("puertoSSL", "2587");
        var listener = new TcpListener(IPAddress.Loopback, 2587);
        listener.Start();
        var connected = listener.AcceptSocketAsync().ContinueWith(t => { t.Result.Close(); return true; });
        try
        {
            var closed = Run("r.rpt", "125", "uno@localhost", "Factura");
            Assert.True(connected.Wait(5000));
            Assert.Equal(new[] { "Form2", "MessageBoxForm" }, closed.Select(w => w.Type));
        }
        finally
        {
            listener.Stop();
        }
    }

    [Fact]
    public void PuertoSslZeroSkipsTheMailAndCloses()
    {
        Set("puertoSSL", "0");
        Assert.Empty(Run("r.rpt", "125", "uno@localhost", "Factura"));
    }

    [Fact]
    public void UnreachableServerShowsTheErrorAndCloses()
    {
        var closed = Run("r.rpt", "125", "uno@localhost", "Factura");
        Assert.Equal(new[] { "Form2", "MessageBoxForm" }, closed.Select(w => w.Type));
        Assert.StartsWith("MailPresupuestoAdapter->sendMail\n", closed[1].Texts);
    }
}
