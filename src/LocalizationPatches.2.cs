using System.Collections.Concurrent;
using HarmonyLib;
using RoR2;

namespace ItemRouletteChinese
{
    /// <summary>
    /// Intercepts all ItemRoulette string lookups and injects the Chinese dictionary.
    /// </summary>
    internal static class LocalizationPatches
    {
        /// <summary>
        /// Keyed by the Russian source text with ordinal comparison; capped at 4096 entries in
        /// LanguageGetStringPostfix.
        /// </summary>
        private static readonly ConcurrentDictionary<string, string> Cache =
            new ConcurrentDictionary<string, string>(System.StringComparer.Ordinal);

        internal static void Apply(Harmony harmony)
        {
            var locType = AccessTools.TypeByName("ItemRoulette.Core.Localization");
            if (locType == null)
            {
                Plugin.Log.LogError("[ItemRoulette-ZH] 找不到 ItemRoulette.Core.Localization，补丁未应用。");
                return;
            }

            // Get(string key, string fallbackEnglish)
            var getTwo = AccessTools.Method(locType, "Get", new[] { typeof(string), typeof(string) });
            if (getTwo != null)
            {
                harmony.Patch(getTwo,
                    prefix: new HarmonyMethod(typeof(LocalizationPatches), nameof(ReplaceEnglishPrefix)));
            }
            else
            {
                Plugin.Log.LogWarning("[ItemRoulette-ZH] 未找到 Localization.Get(string, string)。");
            }

            // Format(string key, string fallbackEnglish, params object[] args)
            var getFormat = AccessTools.Method(
                locType, "Format", new[] { typeof(string), typeof(string), typeof(object[]) });
            if (getFormat != null)
            {
                harmony.Patch(getFormat,
                    prefix: new HarmonyMethod(typeof(LocalizationPatches), nameof(ReplaceEnglishPrefix)));
            }
            else
            {
                Plugin.Log.LogWarning("[ItemRoulette-ZH] 未找到 Localization.Format(string, string, object[])。");
            }

            // Returning false for IsRussian while Chinese is selected keeps the English fallback path.
            var getIsRussian = AccessTools.PropertyGetter(locType, "IsRussian");
            if (getIsRussian != null)
            {
                harmony.Patch(getIsRussian,
                    postfix: new HarmonyMethod(typeof(LocalizationPatches), nameof(ForceEnglishPostfix)));
            }

            // Catch final localized values of the three-string Get overload.
            var getTripleResult = AccessTools.Method(
                locType, "Get", new[] { typeof(string), typeof(string), typeof(string) });
            if (getTripleResult != null)
            {
                harmony.Patch(getTripleResult,
                    postfix: new HarmonyMethod(typeof(LocalizationPatches), nameof(LocalizationResultPostfix)));
            }

            // Final fallback for any Russian text returned by the game's language table.
            var getString = AccessTools.Method(typeof(Language), nameof(Language.GetString), new[] { typeof(string) });
            if (getString != null)
            {
                harmony.Patch(getString,
                    postfix: new HarmonyMethod(typeof(LocalizationPatches), nameof(LanguageGetStringPostfix)));
            }
        }

        /// <summary>
        /// Runs before the original method, so it rewrites the English fallback argument; with
        /// IsRussian forced false the original then hands back this Chinese text.
        /// </summary>
        private static void ReplaceEnglishPrefix(ref string en)
        {
            if (string.IsNullOrEmpty(en))
            {
                return;
            }
            en = Translate(en);

            // Colour-coded texts are passed through the chat text translator as well.
            if (en.StartsWith("<color=#", System.StringComparison.Ordinal))
            {
                en = ChatTextPatcher.Translate(en);
            }
        }

        private static void ForceEnglishPostfix(ref bool __result)
        {
            // Only when Chinese is active, so Russian users keep their own strings.
            if (Plugin.ChineseActive)
            {
                __result = false;
            }
        }

        /// <summary>
        /// Catches Russian strings that bypass the fallback argument, such as ones the three-string
        /// Get returns.
        /// </summary>
        private static void LocalizationResultPostfix(ref string __result)
        {
            if (Plugin.ChineseActive && !string.IsNullOrEmpty(__result) && RussianFallback.ContainsRussian(__result))
            {
                __result = RussianFallback.Translate(__result);
            }
        }

        private static void LanguageGetStringPostfix(ref string __result)
        {
            // Checked first so that non-Russian strings, the usual case, never touch the cache.
            if (!Plugin.ChineseActive || string.IsNullOrEmpty(__result) || !RussianFallback.ContainsRussian(__result))
            {
                return;
            }

            if (Cache.TryGetValue(__result, out string cached))
            {
                __result = cached;
                return;
            }

            string translated = RussianFallback.Translate(__result);
            // Count and TryAdd are separate calls, so concurrent adds can push the size slightly
            // past 4096; past the cap, misses are translated on every call.
            if (Cache.Count < 4096)
            {
                Cache.TryAdd(__result, translated);
            }
            __result = translated;
        }

        private static string Translate(string en)
        {
            // Exact English matches win; unmatched English comes back unchanged.
            if (ZhDictionary.En.TryGetValue(en, out string zh))
            {
                return zh;
            }
            // Without an exact mapping, Cyrillic text goes through the Russian fallback.
            return RussianFallback.ContainsRussian(en) ? RussianFallback.Translate(en) : en;
        }
    }
}
