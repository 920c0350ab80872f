/*
 * Maps the current application theme to the colours and the theme name that the interface uses.
 * Each static getter reads AppSettings.AppTheme again on every call and keeps no state, so callers
 * get new values once the theme changes. Colours given as HTML hex strings are turned into Color
 * values by ColorTranslator.FromHtml.
 */
using System.Drawing;
using System.Windows.Forms;
using RalsaRen.Common;
using AdvancedDataGridView;

namespace RalsaRen.CustomObjects
{
    class UIUtil
    {
        /// <summary>
        /// Only this getter and the theme name have an Ocean case. The other getters return black
        /// for every theme but Gold.
        /// </summary>
        public static Color GetFontForeColor()
        {
            // Any theme value other than Gold or Ocean falls to black.
            switch (AppSettings.AppTheme)
            {
                case AppSettings.Theme.Gold:
                    return ColorTranslator.FromHtml("#9C2C29");
                case AppSettings.Theme.Ocean:
                    return ColorTranslator.FromHtml("#397184");
                default:
                    return Color.Black;
            }
        }

        public static Color GetResultsLinksColor()
        {
            AppSettings.Theme theme = AppSettings.AppTheme;
            // Gold gets its own link colour, and every other theme, Ocean included, gets black.
            if (theme == AppSettings.Theme.Gold)
                return ColorTranslator.FromHtml("#5A4A3D");
            else
                return Color.Black;
        }

        /// <summary>
        /// For any theme but Gold the grid colour is black as well.
        /// </summary>
        public static Color GetResultsGridColor()
        {
            AppSettings.Theme theme = AppSettings.AppTheme;
            if (theme == AppSettings.Theme.Gold)
                return ColorTranslator.FromHtml("#EDE8E4");
            else
                return Color.Black;
        }

        public static Color GetResultsHeaderForeColor()
        {
            AppSettings.Theme theme = AppSettings.AppTheme;
            // Pairs with GetResultsHeaderBackColor: on Gold that getter gives the header fill and
            // this one gives white text, and for other themes both return black.
            if (theme == AppSettings.Theme.Gold)
                return Color.White;
            else
                return Color.Black;
        }

        public static Color GetResultsHeaderBackColor()
        {
            AppSettings.Theme theme = AppSettings.AppTheme;
            if (theme == AppSettings.Theme.Gold)
                return ColorTranslator.FromHtml("#DD1F19");
            else
                return Color.Black;
        }

        public static Color GetResultsQuerySelectionColor()
        {
            AppSettings.Theme theme = AppSettings.AppTheme;
            // Gold uses the same hex value here as GetSelectedRefineSearchTabForeColor, so
            // changing one does not change the other.
            if (theme == AppSettings.Theme.Gold)
                return ColorTranslator.FromHtml("#FFDD8C");
            else
                return Color.Black;
        }

        public static Color GetHeaderBackColor()
        {
            AppSettings.Theme theme = AppSettings.AppTheme;
            // This hex differs from the one in GetResultsHeaderBackColor, so on Gold the general
            // header and the results header are coloured separately.
            if (theme == AppSettings.Theme.Gold)
                return ColorTranslator.FromHtml("#ED2E24");
            else
                return Color.Black;
        }

        public static Color GetSelectedRefineSearchTabForeColor()
        {
            AppSettings.Theme theme = AppSettings.AppTheme;
            if (theme == AppSettings.Theme.Gold)
                return ColorTranslator.FromHtml("#FFDD8C");
            else
                return Color.Black;
        }

        public static Color GetRefineSearchTabForeColor()
        {
            AppSettings.Theme theme = AppSettings.AppTheme;
            // Both branches return black, so this colour is the same for every theme.
            if (theme == AppSettings.Theme.Gold)
                return Color.Black;
            else
                return Color.Black;
        }

        public static Color GetResultsQueryForeColor()
        {
            AppSettings.Theme theme = AppSettings.AppTheme;
            // Gold gives its own query text colour, and other themes fall to black.
            if (theme == AppSettings.Theme.Gold)
                return ColorTranslator.FromHtml("#5B4D42");
            else
                return Color.Black;

        }

        /// <summary>
        /// Any theme without its own case falls back to "gold", the same name Gold uses.
        /// </summary>
        public static string GetCurrentThemeName()
        {
            switch (AppSettings.AppTheme)
            {
                case AppSettings.Theme.Gold:
                    return "gold";
                case AppSettings.Theme.Ocean:
                    return "ocean";
                default:
                    // Because an unexpected theme value returns a name here instead of throwing,
                    // callers always get a usable name.
                    return "gold";                    
            }
        }


    }
}
