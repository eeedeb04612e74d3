// Stand-in of the Unity engine: lets the Plugins assembly (the outside code's replacements) hook the
// host's internal frame and world-reset events.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Plugins")]
