/*
 * Shows the first screen, then runs each typed line, printing the screen or exception.
 */
using System;

var host = new Host();
Console.Write(Host.Show());
for (string line; (line = Console.ReadLine()) != null;)
{
    try
    {
        Console.Write(host.Run(line));
    }
    catch (Exception e)
    {
        Console.WriteLine(e);
    }
}
