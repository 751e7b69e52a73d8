using System.Runtime.CompilerServices;

// Settings and CloudUtils are internal; the launcher and the tests use them.
[assembly: InternalsVisibleTo("DORLATIX.Suite")]
[assembly: InternalsVisibleTo("DORLATIX.Tests")]
