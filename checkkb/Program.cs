/*
 * Gets the keyboard type from a native library and writes it to the console as one digit. For type
 * 3 it first deletes two effect scripts from the lighting service's script folder.
 */
namespace checkkb
{
    using System;
    using System.IO;

    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                int type = flash.getKeyboardType();
                // Values outside 0 to 3 match no case, so nothing is printed.
                switch (type)
                {
                    case 3:
                        // If either delete throws, the catch below ends the run before "3" is
                        // written.
                        File.Delete(@"C:\Program Files (x86)\LightingService\script\comet.eft");
                        File.Delete(@"C:\Program Files (x86)\LightingService\script\rainbow_comet.eft");
                        Console.WriteLine("3");
                        break;
                    case 0:
                        Console.WriteLine("0");
                        break;
                    case 1:
                        Console.WriteLine("1");
                        break;
                    case 2:
                        Console.WriteLine("2");
                        break;
                }
            }
            catch(Exception)
            {
                
            }
        }
    }
}
