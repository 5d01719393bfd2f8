namespace dordaNor.Services.Interfaces
{
    /// <summary>
    /// The portal's answer to LoginUser; UserId is -1 when the login or password is wrong.
    /// </summary>
    public class ValidateUserResponse
    {
        public int UserId { get; set; }
        public string UserFirstName { get; set; }
        public string UserLastName { get; set; }
    }
}
