using System.Windows;

namespace PrisaDex.NdiGroupEditor
{
    using GlobalStyle.Styles;
    using GlobalStyle.StyleParameters;

    /// <summary>
    /// App.xaml に対するインタラクション ロジック
    /// </summary>
    public partial class App : Application
    {
    }
}
