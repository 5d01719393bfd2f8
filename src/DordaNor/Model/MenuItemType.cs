/*
 * Enumerates five menu item kinds, numbered zero through four in declared order.
 */
namespace dordaNor.Model
{
    public enum MenuItemType
    {
        Synchro,
        Disconnect,
        MyAccount,
        Help,
        Home
    }
}
