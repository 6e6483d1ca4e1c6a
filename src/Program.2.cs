/*
 * Repeatedly asks for a password length, then builds a password of that many characters, each
 * drawn uniformly from a fixed character set with a cryptographic random generator, and prints it.
 */
using System;
using System.Security.Cryptography;

namespace dralaria
{
    class Program
    {
        static void Main(string[] args)
        {
            while (true)
            {
                try
                {
                    Console.WriteLine("введите длину пароля");
                    string strOfSimbols = Console.ReadLine();
                    // ReadLine returns null only at end of input, and this is the loop's only
                    // exit.
                    if (strOfSimbols == null)
                        break;
                    // Non-numeric input throws here; the empty catch discards it and the loop
                    // prompts again.
                    int num = int.Parse(strOfSimbols);
                    RandomNumberGenerator rand = new RNGCryptoServiceProvider();
                    string baza = "1234567890qwertyuiopasdfghjklzxcvbnm!@#$%^&*(0-=+?:;-_QWERTYUIOPASDFGHJKLZXCVBNM";
                    string password = ""; 

                    for (int i = 0; i < num; i++)
                    {
                        password += baza[NextIndex(rand, baza.Length)];
                    }
                    rand.Dispose();
                    Console.WriteLine(password);
                    Console.WriteLine();
                    
                }
                catch (Exception)
                {
                    
                }
            }
        }

        /// <summary>
        /// Requires max greater than zero, since zero would divide by zero.
        /// </summary>
        static int NextIndex(RandomNumberGenerator rng, int max)
        {
            byte[] bytes = new byte[4];
            // Values below limit cover every remainder equally often, so rejecting the rest avoids
            // bias; for max 10, limit is 4294967290.
            uint limit = uint.MaxValue - (uint.MaxValue % (uint)max);
            uint value;
            do
            {
                rng.GetBytes(bytes);
                value = BitConverter.ToUInt32(bytes, 0);
            }
            while (value >= limit);
            return (int)(value % (uint)max);
        }
    }
}
