/*
 * Registers a logger with the dependency service that writes each line to the console.
 */
using System;

using Xamarin.Forms;

using WyoRoad.Interfaces;

[assembly: Dependency(typeof(WyoRoad.Services.Loggin))]
namespace WyoRoad.Services
{
    public class Loggin : ILoggin
    {
        public void WriteLine(string line)
        {
            Console.WriteLine(line);
        }
    }
}
