namespace SyreNor
{
    // A row of the export dialog's format list.
    public class ExportDataOption
    {
        /// <summary>
        /// Bound flag that shows whether this row is ticked in the list.
        /// </summary>
        public bool exportcheck { get; set; }
        public string ExportOption { get; set; }
        public string ExportDesc { get; set; }
    }
}

namespace PbDPJUIZDPGirL0LEp
{
    internal class i0jHj1XNK3aet4xltP
    {
    }
}
