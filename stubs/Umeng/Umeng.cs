// Analytics stand-in for the Umeng SDK: nothing is sent; each call logs its event.
using System.Collections.Generic;
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        public static void Event(string eventId, string label)
        {
            Debug.Log("[umeng] " + eventId + " " + label);
        }

        public static void Event(string eventId, Dictionary<string, string> attributes, int value)
        {
            Debug.Log("[umeng] " + eventId + " " + string.Join(",", attributes) + " " + value);
        }
    }

    public static class GA
    {
        public enum PaySource
        {
            Source9 = 9
        }

        public static void StartLevel(string level)
        {
            Debug.Log("[umeng] start level " + level);
        }

        public static void Buy(string item, int amount, double price)
        {
            Debug.Log("[umeng] buy " + item + " x" + amount + " for " + price);
        }

        public static void Pay(double cash, PaySource source, double coin)
        {
            Debug.Log("[umeng] pay " + cash + " from " + source + " for " + coin);
        }
    }
}
