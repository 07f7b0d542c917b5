using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Mireto.DP.PSCore.Attributes;

// The start reads these from the entry assembly: Product and ShortCompany name the program's data
// folders (%ProgramData%\<ShortCompany>\<Product>, %AppData%\...), InformationalVersion is the
// program version (it must parse as a Version), NeutralResourcesLanguage is the default language.
[assembly: AssemblyTitle("DP")]
[assembly: AssemblyDescription("DP data processing IDE")]
[assembly: AssemblyCompany("Mireto")]
[assembly: AssemblyShortCompany("Mireto")]
[assembly: AssemblyProduct("DP")]
[assembly: AssemblyCopyright("Copyright © Mireto")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: AssemblyInformationalVersion("1.0.0.0")]
[assembly: NeutralResourcesLanguage("en")]
[assembly: ComVisible(false)]
[assembly: InternalsVisibleTo("Mireto.DP.Tests")]
