// Namespaces that App.xaml.cs names in a using line and uses nothing from.
namespace GlobalStyle.Styles { }
namespace GlobalStyle.StyleParameters { }
