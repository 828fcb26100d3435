// Rainbow Trail on the stand-in engine: reads device console commands from standard input, one a line.
using System;
using RainbowTrail.Example;
using UnityEngine;

Host.Start(args);
var console = new DeviceConsole(Console.Out);
string line;
while (!Player.HasQuit && (line = Console.ReadLine()) != null) console.Execute(line);
