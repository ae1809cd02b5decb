using System.Runtime.CompilerServices;

// The older workflow contracts (SybeTixServer.Workflow) share the argument checks and error strings of this assembly.
[assembly: InternalsVisibleTo("SybeTixServer.Workflow")]
