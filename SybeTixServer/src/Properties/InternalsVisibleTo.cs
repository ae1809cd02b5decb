using System.Runtime.CompilerServices;

// The workflow contracts (002) share the argument checks and error strings of this assembly.
[assembly: InternalsVisibleTo("SybeTixServer.Workflow")]
