/*
 * Two float scores for a user: gamification and profile power.
 */
namespace DordaNor.Models.Dto.UserDto
{
    public class MobileUserScore
    {
        public float GamificationScore { get; set; }
        public float ProfilePowerScore { get; set; }
    }
}
