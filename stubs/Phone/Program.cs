// The stand-in phone's entry: Phone [--storage DIR] [--position LAT,LON] [idContentType idContent idLocation]
using System;

namespace DalviDex.Phone
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            return StandInPhone.Run(Console.In, Console.Out, args);
        }
    }
}
