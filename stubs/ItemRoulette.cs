/*
 * Stand-in for the roulette mod that the plug-in translates (ItemRoulette.Core, ItemRoulette.UI):
 * its text lookup, its chat and notification channels and the buttons of its casino window, with
 * only the members that src/ patches. Chat lines, notifications and buttons are written to standard
 * output.
 */
using System;
using RoR2;
using UnityEngine;

namespace ItemRoulette.Core
{
    public static class Localization
    {
        public static bool IsRussian =>
            Language.currentLanguageName?.StartsWith("ru", StringComparison.OrdinalIgnoreCase) == true;

        public static string Get(string key, string en)
        {
            var text = Language.GetString(key);
            return text != key ? text : en;
        }

        public static string Get(string key, string en, string ru)
        {
            return IsRussian ? ru : Get(key, en);
        }

        public static string Format(string key, string en, params object[] args)
        {
            return string.Format(Get(key, en), args);
        }
    }

    public static class ServerEvents
    {
        public static void Broadcast(string color, string text)
        {
            Console.WriteLine($"[chat] <color={color}>{text}</color>");
        }

        public static void BroadcastPlain(string sender, string text)
        {
            Console.WriteLine($"[chat] {sender}: {text}");
        }
    }

    public static class NotificationManager
    {
        public static void AddNotification(string message)
        {
            Console.WriteLine($"[notification] {message}");
        }

        public static void BroadcastNotification(string message)
        {
            Console.WriteLine($"[notification to all] {message}");
        }
    }
}

namespace ItemRoulette.UI
{
    public class CasinoRouletteUI : MonoBehaviour
    {
        public bool DrawBetButton(Rect rect, string label) => GUI.Button(rect, label);

        public bool DrawUnifiedButton(Rect rect, string text) => GUI.Button(rect, text);

        public bool DrawChipSelectorButton(Rect rect, string label) => GUI.Button(rect, label);
    }
}
