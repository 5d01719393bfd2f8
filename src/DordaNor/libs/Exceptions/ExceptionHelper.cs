using DordaNor.Localization;

namespace DordaNor.libs.Exceptions
{
    public static class ExceptionHelper
    {
        /// <summary>
        /// Turns an identity error code of the password rules into its localized text; any other
        /// code is returned as it came.
        /// </summary>
        public static string GetPasswordLocalizedMessage(this string code)
        {
            switch (code)
            {
                case "PasswordTooShort":
                    return MobileResource.SifreCokKisa;
                case "PasswordRequiresDigit":
                    return MobileResource.SifreSayiIcermeli;
                case "PasswordRequiresUpper":
                    return MobileResource.SifreBuyukHarfIcermeli;
                case "PasswordRequiresLower":
                    return MobileResource.SifreKucukHarfIcermeli;
                case "PasswordRequiresNonAlphanumeric":
                    return MobileResource.SifreAlfaNumerikKarakterIcermemeli;
                default:
                    return code;
            }
        }
    }
}
