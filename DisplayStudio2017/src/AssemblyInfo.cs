using System.Reflection;
using System.Runtime.CompilerServices;

// Information about this assembly is defined by the following attributes.
// Change them to the values specific to your project.

[assembly: AssemblyTitle ("List Management System")]
[assembly: AssemblyDescription ("Editor control for administration puprose")]
[assembly: AssemblyConfiguration ("")]
[assembly: AssemblyCompany ("Fabrikam Systems")]
[assembly: AssemblyProduct ("List Management System")]
[assembly: AssemblyCopyright ("copyright goes here")]
[assembly: AssemblyTrademark ("")]
[assembly: AssemblyCulture ("")]

// The assembly version has the format "{Major}.{Minor}.{Build}.{Revision}".
// The form "{Major}.{Minor}.*" will automatically update the build and revision,
// and "{Major}.{Minor}.{Build}.*" will update just the revision.

[assembly: AssemblyVersion ("2.22.0.0")]
