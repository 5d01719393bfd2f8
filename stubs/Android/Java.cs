// Stand-in for Java.Lang and Java.Util of Mono.Android.
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public void Dispose() { }
    }
}

namespace Java.Util
{
    /// <summary>The device's locale, from its LANG setting (e.g. tr_TR.UTF-8); en_US when unset.</summary>
    public class Locale : Java.Lang.Object
    {
        public string Language { get; private set; }

        public static Locale Default
        {
            get
            {
                var lang = Environment.GetEnvironmentVariable("LANG");
                if (string.IsNullOrEmpty(lang) || lang == "C" || lang.StartsWith("C.") || lang == "POSIX")
                    lang = "en_US";
                return new Locale { Language = lang.Split('_', '.', '-')[0].ToLowerInvariant() };
            }
        }
    }
}
