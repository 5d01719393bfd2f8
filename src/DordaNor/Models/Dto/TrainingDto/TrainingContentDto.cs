/*
 * Pairs a content id with its ContentDto under its own Id.
 */
namespace DordaNor.Models.Dto.TrainingDto
{
    public class TrainingContentDto
    {
        public long ContentId { get; set; }

        public ContentDto Content { get; set; }

        public long Id { get; set; }

    }
}
