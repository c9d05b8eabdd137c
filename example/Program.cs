// The start: dotnet run --project example -- [Splash|Earth|MBE|WeChatPay], then input lines on stdin.
using System;
using System.Text;

public static class Program
{
    public static void Main(string[] args)
    {
        Console.OutputEncoding = new UTF8Encoding(false);
        Host.Start(args.Length > 0 ? args[0] : "Splash");
        string line;
        while (!Host.Quit && (line = Console.ReadLine()) != null)
            Console.Write(Host.Run(line));
    }
}
