/*
 * Does the host's part and no more: chooses the game language from the first argument (zh-CN when
 * none is given), creates the plug-in as the mod loader does, then sends it Awake and Start as the
 * engine does. The output is the plug-in's log, then each line of standard input as the roulette
 * mod shows it.
 */
using System;
using System.Reflection;
using ItemRoulette.Core;
using ItemRouletteChinese;
using RoR2;

Language.SetCurrentLanguage(args.Length > 0 ? args[0] : "zh-CN");
var plugin = new Plugin();
foreach (var message in new[] { "Awake", "Start" })
    typeof(Plugin).GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, null);

// Each line of standard input is shown as the roulette mod shows a text.
string line;
while ((line = Console.ReadLine()) != null)
    Console.WriteLine(Localization.Get(line, line));
