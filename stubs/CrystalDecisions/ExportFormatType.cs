// Stand-in for SAP's Crystal Reports runtime: the one export format the program uses.
namespace CrystalDecisions.Shared
{
    public enum ExportFormatType
    {
        PortableDocFormat
    }
}
