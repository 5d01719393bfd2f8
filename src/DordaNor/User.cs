namespace dordaNor
{
    /// <summary>
    /// The portal account typed on the account page; sent as is to the portal's LoginUser.
    /// </summary>
    public class User
    {
        public string Login { get; set; }
        public string Pass { get; set; }
        public int UserId { get; set; }
    }
}
