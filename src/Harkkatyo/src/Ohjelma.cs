/*
 * Console entry point. It asks for 1 (fullscreen) or 2 (windowed) and exits on anything else. It
 * then creates the Demo, sets fullscreen and mouse visibility to match the choice, runs it, and
 * disposes it when Run returns.
 */
using System;
using Harkkatyo.src;

static class Ohjelma
{
    static void Main(string[] args)
    {
        
        Console.WriteLine("Fullscreen 1: ");
        Console.WriteLine("Windowed   2: ");
        int inp = 0;
        // If parsing fails, TryParse leaves inp at 0, which falls through to the default case and
        // exits.
        int.TryParse(Console.ReadLine(), out inp);
        switch(inp)
        {
            case 1:
                Console.WriteLine("Fullscreen selected.");
                break;
            case 2:
                Console.WriteLine("Windowed selected.");
                break;
            default:
                Console.WriteLine("Unknown...");
                return;

        }

        using (var demo = new Demo())
        {
            demo.IsFullScreen = true;
         
            if (inp == 1)
            {
                demo.IsFullScreen = true;
                demo.IsMouseVisible = false;
            }
            else if (inp == 2)
            {
                demo.IsFullScreen = false;
                demo.IsMouseVisible = true;
            }

            demo.Run();
        }
    }
}
