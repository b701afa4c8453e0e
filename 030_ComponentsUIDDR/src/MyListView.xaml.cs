/*
 * Exposes ListBox's protected SetSelectedItems so callers can replace the whole multi-selection at
 * once.
 */
using System.Collections;
using System.Windows.Controls;


namespace Components.UI.DDR
{
    public class MyListView : ListView
    {
        public void SelectItems(IEnumerable items)
        {
            SetSelectedItems(items);
        }
    }
}
