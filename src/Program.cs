using System;

namespace aliEnd_Game
{
    /// <summary>
    /// The desktop start: the phone's touch screen is the mouse (cMouseTouch), and "-lowmem"
    /// loads the small pictures.
    /// </summary>
    public static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            using (Game1 game = new Game1(Array.IndexOf(args, "-lowmem") >= 0))
            {
                game.Components.Add(new cMouseTouch(game));
                game.Run();
            }
        }
    }
}
