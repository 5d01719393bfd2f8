/*
 * Declares three named kinds, Select, Sum and Text, numbered zero to two.
 */
namespace dordaNor.Helpers
{
    public enum TypeEnum
    { 
        Select,
        Sum,
        Text
    }
}
