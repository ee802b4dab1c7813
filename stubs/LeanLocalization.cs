// Stand-in for Lean Localization: only the current language's name.
namespace Lean.Localization
{
    public class LeanLocalization
    {
        public static string CurrentLanguage { get; set; } = "English";
    }
}
