[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Galvovia.Tests")]
