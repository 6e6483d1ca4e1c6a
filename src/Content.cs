/*
 * Loads the music stream and every texture once into static fields, where the scenes read them by
 * handle: Katse and Particle bind KatseTexture, Katse binds the two logo textures, and WayOfLife
 * binds FrameTexture. LoadContent has to run before any Draw call, because until then every handle
 * is still 0.
 */
using System.IO;
using Un4seen.Bass;

namespace dralaria
{
    public class Content
    {
        public static int FrameTexture;
        public static int KatseTexture;
        public static int EvilKatseTexture;
        public static int LogoTexture;
        public static int LogoBlurTexture;
        /// <summary>
        /// Eight handles, filled in index order 0 to 7 by LoadContent; the array length has to
        /// match the eight loads there.
        /// </summary>
        public static int[] Greetings = new int[8];

        public static int Stream;

        public static int koox, welrinor, valnerix, music, gfx, code;

        public static void LoadContent()
        {
            // Creates a BASS stream over the whole file (offset and length 0); BASS has to be
            // initialised before this call, and the handle is 0 if creation fails.
            Stream = Bass.BASS_StreamCreateFile("MEET_THE_KATSE.mp3", 0, 0, BASSStream.BASS_DEFAULT);

            FrameTexture = dralaria.CreateTextureFromFile("frame.png");
            LogoTexture = dralaria.CreateTextureFromFile("logo.png");
            LogoBlurTexture = dralaria.CreateTextureFromFile("logoblur.png");
            KatseTexture = dralaria.CreateTextureFromFile("Textures\\katze.png");
            Greetings[0] = dralaria.CreateTextureFromFile("Textures\\blindy.png");
            Greetings[1] = dralaria.CreateTextureFromFile("Textures\\chimera.png");
            Greetings[2] = dralaria.CreateTextureFromFile("Textures\\gravity.png");
            Greetings[3] = dralaria.CreateTextureFromFile("Textures\\kakiarts.png");
            Greetings[4] = dralaria.CreateTextureFromFile("Textures\\preacher.png");
            Greetings[5] = dralaria.CreateTextureFromFile("Textures\\saga.png");
            Greetings[6] = dralaria.CreateTextureFromFile("Textures\\shice.png");
            Greetings[7] = dralaria.CreateTextureFromFile("Textures\\ske.png");

            welrinor = dralaria.CreateTextureFromFile("Textures\\welrinor.png");
            koox = dralaria.CreateTextureFromFile("Textures\\bravelio.png");
            valnerix = dralaria.CreateTextureFromFile("Textures\\valnerix.png");
            music = dralaria.CreateTextureFromFile("Textures\\ohrgasmus.png");
            code = dralaria.CreateTextureFromFile("Textures\\quaelcode.png");
            gfx = dralaria.CreateTextureFromFile("Textures\\augenpron.png");
        }
    }
}
