using System;
using System.IO;
using Politics.Start;

// Runs the game as Unity would: --data DIR sets the persistent data path.
var data = Array.IndexOf(args, "--data");
Scenes.Register(data >= 0 && data + 1 < args.Length ? args[data + 1] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "Politics"));
Commands.Loop();
