// Stand-in for the platform games service's cloud save: it prints the state it would keep in the slot.
using System;
using System.Text;

namespace GamesService
{
    public static class CloudSave
    {
        public static void UpdateState(int slot, byte[] data)
        {
            Console.WriteLine("games service: cloud save slot " + slot + ": " + Encoding.UTF8.GetString(data));
        }
    }
}
