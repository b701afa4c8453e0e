using System.Reflection;
using System.Security.Permissions;
using System.Windows;

#pragma warning disable 1699
[assembly: AssemblyVersion("1.0.6977.7827")]
[assembly: AssemblyCulture("")]
