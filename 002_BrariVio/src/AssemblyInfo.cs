using System.Runtime.Versioning;
using System.Reflection;

[assembly: AssemblyVersion("1.0.0.0")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("BrariVio.Tests")]
