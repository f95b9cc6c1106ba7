using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Garretra.Tests")]
