using System;
using System.Collections.Generic;
using dordaNor.Helpers;

namespace dordaNor
{
    /// <summary>
    /// A scanned document kept on the device: DocName names its record and its PDF in
    /// MyDocuments, State is true once it was sent to the portal.
    /// </summary>
    public class ScannedDoc
    {
        public string DocName { get; set; }
        public string BarCode { get; set; }
        public int TypeId { get; set; }
        public Guid DocGuid { get; set; }
        public List<Field> Fields { get; set; }
        public bool State { get; set; }
    }

    /// <summary>
    /// One row of the document lists.
    /// </summary>
    public class ScannedItems
    {
        public string DocName { get; set; }
    }
}
