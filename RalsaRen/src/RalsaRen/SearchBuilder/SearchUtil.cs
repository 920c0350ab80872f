/*
 * Combo box selection by item value, and extraction of the text after a query mark.
 */
using System;
using System.Windows.Forms;

namespace RalsaRen.SearchBuilder {
    class SearchUtil {
        public static void CBSelectByValue(ComboBox cb, string value) {
            for (int i = 0; i < cb.Items.Count; i++) {
                // If no item matches, the current selection is left unchanged.
                if ((cb.Items[i] as ComboBoxItem).Value.Equals(value)) {
                    cb.SelectedIndex = i;
                    return;
                }
            }
        }

        public static string GetQueryString(string query) {
            // Without "?", IndexOf gives -1, so the whole string is returned.
            return query.Substring(query.IndexOf("?") + 1);
        }
    }
}
