/*
 * Creates the game, runs its loop on an STA thread, and disposes of it when Run returns.
 */
using System;

namespace DestinedToFall
{
    public static class Program
    {
        [STAThread]
        static void Main()
        {
            using (var game = new DestinedToFall())
                game.Run();
        }
    }
}
