using Xamarin.Forms;

namespace DordaNor.Views
{
    /// <summary>
    /// Keeps the bottom tab bar from shifting; the platform head exports the effect under
    /// "DordaNor.NoShiftEffect".
    /// </summary>
    public class NoShiftEffect : RoutingEffect
    {
        public NoShiftEffect() : base("DordaNor.NoShiftEffect")
        {
        }
    }
}
