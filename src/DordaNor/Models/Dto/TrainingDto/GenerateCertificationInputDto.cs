/*
 * Input pairing the user id and training id for certificate generation.
 */
namespace DordaNor.Models.Dto.TrainingDto
{
    public class GenerateCertificationInputDto
    {
        public long UserId { get; set; }
        public long TrainingId { get; set; }
    }
}
