// The start: plays Unity's part. Registers the scenes, sets the host settings, runs frames and
// reads typed lines that stand for the player's touches and keys:
//   send OBJECT METHOD [ARG]   a message to the named object (ARG a number, text, or @NAME)
//   key NAME                   a key pressed for one frame (Escape, Space)
//   hold on|off                the screen touched and held, or let go
//   frames N                   N frames
//   look                       what the screen shows
using System;
using System.IO;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        string server = string.Empty;
        string save = Path.Combine(Directory.GetCurrentDirectory(), "save");
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--server")
                server = args[i + 1];
            else if (args[i] == "--save")
                save = args[i + 1];
        }
        Directory.CreateDirectory(save);
        Application.persistentDataPath = save;
        Screen.width = 960;
        Screen.height = 640;
        Scenes.Register(server);
        Application.LoadLevel(0);
        Scenes.Frames(3);

        string line;
        while (!Application.isQuit && (line = Console.ReadLine()) != null)
        {
            try
            {
                Scenes.Command(line.Trim());
            }
            catch (Exception e)
            {
                Console.WriteLine("? " + e.Message);
            }
        }
        return 0;
    }
}
