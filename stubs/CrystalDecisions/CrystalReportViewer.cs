// Stand-in for SAP's Crystal Reports viewer, not the real control: once refreshed, it shows
// its report's listing as text.
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace CrystalDecisions.Windows.Forms
{
    public class CrystalReportViewer : UserControl
    {
        readonly Label page = new Label { Dock = DockStyle.Fill };

        public CrystalReportViewer()
        {
            Controls.Add(page);
        }

        public int ActiveViewIndex { get; set; }
        public object ReportSource { get; set; }

        public override void Refresh()
        {
            var report = ReportSource as ReportDocument;
            if (report != null) page.Text = string.Join("\r\n", report.Listing());
            base.Refresh();
        }
    }
}
