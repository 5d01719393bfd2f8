namespace DordaNor.Models.Questions
{
    /// <summary>
    /// One option of a prepared question. The Encrypted values come from the service, encrypted
    /// with AppConstants.PassPhrase; QuestionController fills the Decrypted ones on the device.
    /// </summary>
    public class QQuestionOption
    {
        public long Id { get; set; }
        public long QuestionId { get; set; }
        public string OptionText { get; set; }
        public string EncryptedIsCorrect { get; set; }
        public bool DecryptedIsCorrect { get; set; }
        /// <summary>
        /// Right-hand text of a matching pair.
        /// </summary>
        public string EncryptedMatchingText { get; set; }
        public string DecryptedMatchingText { get; set; }
        /// <summary>
        /// Correct 1-based position of a sorting option.
        /// </summary>
        public string EncryptedOrder { get; set; }
        public int DecryptedOrder { get; set; }
    }
}
