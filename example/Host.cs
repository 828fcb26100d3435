// Starts the game as the device would: the platform, screen, prefs file and being offline from the command
// line, the two levels registered, level 0 loaded.
using System;
using System.Globalization;
using UnityEngine;

namespace RainbowTrail.Example
{
    public static class Host
    {
        public static void Start(string[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--platform": Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[++i]); break;
                    case "--screen":
                        var size = args[++i].Split('x');
                        Screen.width = int.Parse(size[0], CultureInfo.InvariantCulture);
                        Screen.height = int.Parse(size[1], CultureInfo.InvariantCulture);
                        break;
                    case "--prefs": PlayerPrefs.path = args[++i]; break;
                    case "--offline": Application.internetReachability = NetworkReachability.NotReachable; break;
                    default: throw new ArgumentException("unknown option " + args[i]);
                }
            }
            Scene.Register();
            Player.LoadLevel(0);
        }
    }
}
