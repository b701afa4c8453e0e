[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Components.UI.Macros.Tests")]
