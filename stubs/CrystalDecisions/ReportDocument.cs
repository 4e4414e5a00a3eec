// Stand-in for SAP's Crystal Reports engine, not the real runtime: a report file is a text file
// whose non-blank lines each name one subreport; parameters and the logon user are recorded
// and listed, in the viewer and in the exported PDF.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportDocument
    {
        string file, user;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public string Name { get; private set; }
        public List<ReportDocument> Subreports { get; } = new List<ReportDocument>();

        public void Load(string path)
        {
            foreach (var name in File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l != ""))
                Subreports.Add(new ReportDocument { Name = name });
            file = path;
        }

        public void SetParameterValue(string name, object value)
        {
            values[name] = value;
        }

        public void SetParameterValue(string name, object value, string subreport)
        {
            values[subreport + ": " + name] = value;
        }

        public void SetDatabaseLogon(string user, string password)
        {
            this.user = user;
        }

        internal IEnumerable<string> Listing()
        {
            return new[] { "Report: " + file, "Logon: " + user }.Concat(values.Select(v => v.Key + " = " + v.Value));
        }

        /// <summary>Writes a one-page PDF of the listing, in Helvetica; a report that was never loaded throws.</summary>
        public void ExportToDisk(ExportFormatType format, string path)
        {
            if (file == null) throw new System.InvalidOperationException("No report is loaded.");
            var text = new StringBuilder("BT /F1 11 Tf 14 TL 40 800 Td");
            foreach (var line in Listing())
                text.Append(" (" + line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") ' ");
            text.Append("ET");
            var objects = new[] {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
                "<< /Length " + text.Length + " >>\nstream\n" + text + "\nendstream" };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1 + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 " + (objects.Length + 1) + "\n0000000000 65535 f \n");
            foreach (var offset in offsets) pdf.Append(offset.ToString("D10") + " 00000 n \n");
            pdf.Append("trailer\n<< /Size " + (objects.Length + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            File.WriteAllText(path, pdf.ToString(), Encoding.GetEncoding("ISO-8859-1"));
        }
    }
}
