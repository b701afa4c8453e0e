/*
 * Describes one selectable switcher source. It is backed by a bus, a column, or nothing but its
 * display name. The display name is stored as a WPF dependency property so it can be bound and
 * change-notified. InternalName picks the identifier from whichever backing object the constructor
 * was given.
 */
using System.Windows;

namespace Components.UI.Switcher
{
    public class Source : DependencyObject
    {
        public static readonly DependencyProperty DisplayNameProperty =
            DependencyProperty.Register
            (
                "DisplayName",
                typeof(string),
                typeof(Source),
                new PropertyMetadata("")
            );


        /// <summary>
        /// At most one of m_Bus and m_Column is set by any constructor; the column constructor
        /// always leaves the bus null.
        /// </summary>
        private Bus m_Bus;
        private Column m_Column;
        private bool m_Clean;

        public Source(Bus bus, string display_name, bool clean)
        {
            m_Bus = bus;
            m_Column = null;
            DisplayName = display_name;
            m_Clean = clean;
        }

        /// <summary>
        /// Leaves m_Clean at its default of false; only the three-argument bus constructor sets it.
        /// </summary>
        public Source(Bus bus, string display_name)
        {
            m_Bus = bus;
            m_Column = null;
            DisplayName = display_name;
        }

        public Source(Column column, string display_name)
        {
            m_Bus = null;
            m_Column = column;
            DisplayName = display_name;
        }

        public Source(string display_name)
        {
            m_Bus = null;
            m_Column = null;
            DisplayName = display_name;
        }

        public Bus Bus
        {
            get { return m_Bus; }
        }

        public Column Column
        {
            get { return m_Column; }
        }

        /// <summary>
        /// Bus wins over column: a bus-backed source reports the bus's InternalName, a
        /// column-backed one the column's Id, and a source with neither falls back to DisplayName.
        /// </summary>
        public string InternalName
        {
            get
            {
                if (m_Bus == null)
                {
                    if (m_Column == null)
                        return DisplayName;

                    return m_Column.Id;
                }

                return m_Bus.InternalName;
            }
        }

        public bool Clean
        {
            get { return m_Clean; }
        }

        public object Tag { get; set; }

        public string DisplayName
        {
            get
            {
                return (string)GetValue(DisplayNameProperty);
            }
            set
            {
                SetValue(DisplayNameProperty, value);
            }
        }
    }
}
