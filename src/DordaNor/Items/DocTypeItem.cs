namespace dordaNor.Items
{
    /// <summary>
    /// A form of the field configuration offered in the document type picker.
    /// </summary>
    public class DocTypeItem
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
