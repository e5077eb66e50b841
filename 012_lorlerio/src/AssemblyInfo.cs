using System.Runtime.CompilerServices;

// The tests and the example call the library's internal classes as a caller inside it would.
[assembly: InternalsVisibleTo("lorlerio.Tests")]
[assembly: InternalsVisibleTo("lorlerio_example")]
