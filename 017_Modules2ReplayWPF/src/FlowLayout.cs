/*
 * A UniformGrid that, once loaded, sets its Rows from the number of non-collapsed children, the
 * MinColumns property and a MaxRows cap. Both properties are dependency properties whose change
 * callback is empty, so Rows is worked out only in the Loaded handler and not when a property or
 * the children change later.
 */
using System.Windows.Controls.Primitives;
using System.Windows;

namespace Modules2.Replay.WPF
{
    public class FlowLayout : UniformGrid
    {
        static FlowLayout()
        {
            PropertyMetadata minColumnsMetadata = new FrameworkPropertyMetadata( 0, new PropertyChangedCallback( PropertyChangedCallBack ) );
            FlowLayout.MinColumnsProperty = DependencyProperty.Register( "MinColumns", typeof( int ), typeof( FlowLayout ), minColumnsMetadata );

            PropertyMetadata maxRowsMetadata = new FrameworkPropertyMetadata( 1, new PropertyChangedCallback( PropertyChangedCallBack ) );
            FlowLayout.MaxRowsProperty = DependencyProperty.Register( "MaxRows", typeof( int ), typeof( FlowLayout ), maxRowsMetadata );
        }

        private static void PropertyChangedCallBack( DependencyObject sender, DependencyPropertyChangedEventArgs args )
        {
            
        }

        public static readonly DependencyProperty MinColumnsProperty;

        public int MinColumns
        {
            get { return (int)GetValue( MinColumnsProperty ); }
            set { SetValue( MinColumnsProperty, value ); }
        }

        public static readonly DependencyProperty MaxRowsProperty;

        public int MaxRows
        {
            get { return (int)GetValue( MaxRowsProperty ); }
            set { SetValue( MaxRowsProperty, value ); }
        }
        
        public FlowLayout()
        {
            Loaded += new RoutedEventHandler(FlowLayout_Loaded);
        }

        void FlowLayout_Loaded(object sender, RoutedEventArgs e)
        {
            int numChildren = 0;

            // Hidden children still count here; only Collapsed ones, which take no layout space,
            // are skipped.
            foreach( object childObject in InternalChildren )
            {
                UIElement child = (UIElement)childObject;
                if( child.Visibility != Visibility.Collapsed )
                    numChildren++;
            }

            // Integer division; e.g. 7 visible children with MinColumns 2 gives 1 + 7/3 = 3 rows,
            // which the default MaxRows of 1 then caps to 1. With MinColumns 0 it is one row more
            // than the child count.
            int rows = 1 + (numChildren / (MinColumns + 1) );

            // Limit the number of rows
            if( rows > MaxRows )
                rows = MaxRows;

            Rows = rows;
        }
    }
}
