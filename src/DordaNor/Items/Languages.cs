namespace dordaNor.Items
{
    /// <summary>
    /// An application language; Id is the index of its translations in the field configuration.
    /// </summary>
    public class Languages
    {
        public int Id { get; set; }
        public string Language { get; set; }
    }
}
