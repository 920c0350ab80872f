using System.Drawing;
using System.Windows.Forms;
using RalsaRen.Common;
using AdvancedDataGridView;

namespace RalsaRen.CustomObjects
{
    /// <summary>
    /// Theme colours are read from AppSettings.AppTheme on every call, so callers must fetch again
    /// after a theme change.
    /// </summary>
    class UIUtil
    {
        /// <summary>
        /// Only this getter and the theme name have a RalsaRen case. The other getters return black
        /// for every theme but MobileHunt.
        /// </summary>
        public static Color GetFontForeColor()
        {
            switch (AppSettings.AppTheme)
            {
                case AppSettings.Theme.MobileHunt:
                    return ColorTranslator.FromHtml("#9C2C29");
                case AppSettings.Theme.RalsaRen:
                    return ColorTranslator.FromHtml("#397184");
                default:
                    return Color.Black;
            }
        }

        public static Color GetResultsLinksColor()
        {
            AppSettings.Theme theme = AppSettings.AppTheme;
            if (theme == AppSettings.Theme.MobileHunt)
                return ColorTranslator.FromHtml("#5A4A3D");
            else
                return Color.Black;
        }

        /// <summary>
        /// For any theme but MobileHunt the grid colour is black as well.
        /// </summary>
        public static Color GetResultsGridColor()
        {
            AppSettings.Theme theme = AppSettings.AppTheme;
            if (theme == AppSettings.Theme.MobileHunt)
                return ColorTranslator.FromHtml("#EDE8E4");
            else
                return Color.Black;
        }

        public static Color GetResultsHeaderForeColor()
        {
            AppSettings.Theme theme = AppSettings.AppTheme;
            if (theme == AppSettings.Theme.MobileHunt)
                return Color.White;
            else
                return Color.Black;
        }

        public static Color GetResultsHeaderBackColor()
        {
            AppSettings.Theme theme = AppSettings.AppTheme;
            if (theme == AppSettings.Theme.MobileHunt)
                return ColorTranslator.FromHtml("#DD1F19");
            else
                return Color.Black;
        }

        public static Color GetResultsQuerySelectionColor()
        {
            AppSettings.Theme theme = AppSettings.AppTheme;
            // Shares its value with GetSelectedRefineSearchTabForeColor.
            if (theme == AppSettings.Theme.MobileHunt)
                return ColorTranslator.FromHtml("#FFDD8C");
            else
                return Color.Black;
        }

        public static Color GetHeaderBackColor()
        {
            AppSettings.Theme theme = AppSettings.AppTheme;
            if (theme == AppSettings.Theme.MobileHunt)
                return ColorTranslator.FromHtml("#ED2E24");
            else
                return Color.Black;
        }

        public static Color GetSelectedRefineSearchTabForeColor()
        {
            AppSettings.Theme theme = AppSettings.AppTheme;
            if (theme == AppSettings.Theme.MobileHunt)
                return ColorTranslator.FromHtml("#FFDD8C");
            else
                return Color.Black;
        }

        /// <summary>
        /// Both branches return black, so the result is black for every theme.
        /// </summary>
        public static Color GetRefineSearchTabForeColor()
        {
            AppSettings.Theme theme = AppSettings.AppTheme;
            if (theme == AppSettings.Theme.MobileHunt)
                return Color.Black;
            else
                return Color.Black;
        }

        public static Color GetResultsQueryForeColor()
        {
            AppSettings.Theme theme = AppSettings.AppTheme;
            if (theme == AppSettings.Theme.MobileHunt)
                return ColorTranslator.FromHtml("#5B4D42");
            else
                return Color.Black;

        }

        /// <summary>
        /// Any theme without its own case falls back to "gold", the same name MobileHunt uses.
        /// </summary>
        public static string GetCurrentThemeName()
        {
            switch (AppSettings.AppTheme)
            {
                case AppSettings.Theme.MobileHunt:
                    return "gold";
                case AppSettings.Theme.RalsaRen:
                    return "ocean";
                default:
                    return "gold";                    
            }
        }


    }
}
