/*
 * One identity error: a code and a description.
 */
namespace DordaNor.Models.EnvUsers
{
    public class IdentityError
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
