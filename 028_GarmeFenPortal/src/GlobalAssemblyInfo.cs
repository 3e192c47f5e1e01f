using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: Guid("C6C338BA-7F6A-46DC-BE76-312F47392438")]
