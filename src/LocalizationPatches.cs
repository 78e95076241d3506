/*
 * Intercepts Item Roulette's own localization calls and the channels its messages leave through,
 * replacing English and Russian text with Chinese whenever Plugin.ChineseActive is true. Prefixes
 * on Localization.Get and Format swap the English argument through ZhDictionary, and a postfix
 * forces IsRussian to false. The remaining hooks on broadcasts, notifications and RoR2's
 * Language.GetString pass any Cyrillic text through RussianFallback. Each target is found by name
 * at run time and skipped if missing, except that a missing Localization type aborts all patching,
 * including the ServerEvents, NotificationManager and Language hooks.
 */
using System;
using System.Collections.Concurrent;
using HarmonyLib;
using RoR2;

namespace ItemRouletteChinese
{
    /// <summary>
    /// 覆盖 Item Roulette 自带的 Localization 系统。
    /// 背景：项目代码里不少文本是硬编码的英文/俄文字符串，
    /// 并不走 language/*.json 里的翻译。这里把那些硬编码值换成中文。
    /// </summary>
    internal static class LocalizationPatches
    {
        /// <summary>
        /// Memoizes RussianFallback results for Language.GetString, keyed by the raw Russian string
        /// with ordinal comparison; entries are never removed.
        /// </summary>
        private static readonly ConcurrentDictionary<string, string> Cache =
            new ConcurrentDictionary<string, string>(StringComparer.Ordinal);

        internal static void Apply(Harmony harmony)
        {
            var locType = AccessTools.TypeByName("ItemRoulette.Core.Localization");
            if (locType == null)
            {
                Plugin.Log.LogError("[ItemRoulette-ZH] 找不到 ItemRoulette.Core.Localization，补丁未应用。");
                // Returning here also leaves steps 4 and 5 unpatched, even though they do not
                // depend on Localization.
                return;
            }

            // 1) 传入的英文文本：优先从 ZhDictionary 取中文
            var get = AccessTools.Method(locType, "Get", new[] { typeof(string), typeof(string) });
            if (get != null)
                harmony.Patch(get, prefix: new HarmonyMethod(typeof(LocalizationPatches), nameof(ReplaceEnglishPrefix)));
            else
                Plugin.Log.LogWarning("[ItemRoulette-ZH] 未找到 Localization.Get(string, string)。");

            // ReplaceEnglishPrefix serves both Get and Format; Harmony matches its argument by
            // name, so both targets must name that parameter en.
            var format = AccessTools.Method(locType, "Format", new[] { typeof(string), typeof(string), typeof(object[]) });
            if (format != null)
                harmony.Patch(format, prefix: new HarmonyMethod(typeof(LocalizationPatches), nameof(ReplaceEnglishPrefix)));
            else
                Plugin.Log.LogWarning("[ItemRoulette-ZH] 未找到 Localization.Format(string, string, object[])。");

            // 2) 中文生效时强制 IsRussian 为 false，
            //    使所有按 IsRussian 分支写死的逻辑全部按英文分支走
            var isRussian = AccessTools.PropertyGetter(locType, "IsRussian");
            if (isRussian != null)
                harmony.Patch(isRussian, postfix: new HarmonyMethod(typeof(LocalizationPatches), nameof(ForceEnglishPostfix)));

            // 3) 带默认值的 Get(string, string, string)：结果里残留的俄文走兜底翻译
            var getWithDefault = AccessTools.Method(locType, "Get", new[] { typeof(string), typeof(string), typeof(string) });
            if (getWithDefault != null)
                harmony.Patch(getWithDefault, postfix: new HarmonyMethod(typeof(LocalizationPatches), nameof(LocalizationResultPostfix)));

            // 4) 通过 ServerEvents / NotificationManager 发出的消息：
            //    消息送出前把俄文替换成中文。
            var serverEventsType = AccessTools.TypeByName("ItemRoulette.Core.ServerEvents");
            if (serverEventsType != null)
            {
                var broadcast = AccessTools.Method(serverEventsType, "Broadcast", new[] { typeof(string), typeof(string) });
                if (broadcast != null)
                    harmony.Patch(broadcast, prefix: new HarmonyMethod(typeof(LocalizationPatches), nameof(BroadcastPrefix)));

                var plain = AccessTools.Method(serverEventsType, "BroadcastPlain", new[] { typeof(string), typeof(string) });
                if (plain != null)
                    harmony.Patch(plain, prefix: new HarmonyMethod(typeof(LocalizationPatches), nameof(BroadcastPrefix)));
            }

            var notificationType = AccessTools.TypeByName("ItemRoulette.Core.NotificationManager");
            if (notificationType != null)
            {
                // Looked up by name only, without a parameter list; NotificationPrefix still needs
                // a string parameter called message on the overload that is found.
                var broadcastNotification = AccessTools.Method(notificationType, "BroadcastNotification");
                if (broadcastNotification != null)
                    harmony.Patch(broadcastNotification,
                        prefix: new HarmonyMethod(typeof(LocalizationPatches), nameof(NotificationPrefix)));

                var addNotification = AccessTools.Method(notificationType, "AddNotification");
                if (addNotification != null)
                    harmony.Patch(addNotification,
                        prefix: new HarmonyMethod(typeof(LocalizationPatches), nameof(NotificationPrefix)));
            }

            // 5) 直接从语言表取的 token 文本里残留的俄文
            var getString = AccessTools.Method(typeof(Language), nameof(Language.GetString),
                new[] { typeof(string) });
            if (getString != null)
                harmony.Patch(getString, postfix: new HarmonyMethod(typeof(LocalizationPatches), nameof(LanguageGetStringPostfix)));
        }

        private static void ReplaceEnglishPrefix(ref string en)
        {
            if (!Plugin.ChineseActive || string.IsNullOrEmpty(en))
                return;

            // Dictionary first, then the Cyrillic fallback, then the original string; the colour
            // check below runs on that result, so a dictionary hit that begins with a colour tag
            // is also handed to ChatTextPatcher.
            en = Translate(en);
            // 带色标开头的合成文本再交给 ChatTextPatcher 做子串替换
            if (en.StartsWith("<color=#", StringComparison.Ordinal))
                en = ChatTextPatcher.Translate(en);
        }

        private static void ForceEnglishPostfix(ref bool __result)
        {
            // Reports false only while Chinese is active, so code branching on IsRussian takes its
            // non-Russian path and the prefixes above see the English argument.
            if (Plugin.ChineseActive)
                __result = false;
        }

        private static void LocalizationResultPostfix(ref string __result)
        {
            if (!Plugin.ChineseActive || string.IsNullOrEmpty(__result))
                return;

            // Only strings with at least one Cyrillic character go through the fallback; English
            // or already Chinese results pass as they are.
            if (RussianFallback.ContainsRussian(__result))
                __result = RussianFallback.Translate(__result);
        }

        private static void BroadcastPrefix(ref string text)
        {
            if (!Plugin.ChineseActive || string.IsNullOrEmpty(text))
                return;

            if (RussianFallback.ContainsRussian(text))
                text = RussianFallback.Translate(text);
        }

        private static void NotificationPrefix(ref string message)
        {
            if (!Plugin.ChineseActive || string.IsNullOrEmpty(message))
                return;

            if (RussianFallback.ContainsRussian(message))
                message = RussianFallback.Translate(message);
        }

        private static void LanguageGetStringPostfix(ref string __result)
        {
            if (!Plugin.ChineseActive || string.IsNullOrEmpty(__result))
                return;
            // A cheap character scan runs first, so the cache and the regex work are reached only
            // for Cyrillic text.
            if (!RussianFallback.ContainsRussian(__result))
                return;

            if (Cache.TryGetValue(__result, out var cached))
            {
                __result = cached;
                return;
            }

            // Cached even when no rule changed it, so an untranslatable string is not rerun
            // through every rule on each lookup.
            var translated = RussianFallback.Translate(__result);
            // Caps cache growth: once 4096 entries exist, further new strings are still translated
            // but recomputed on every call.
            if (Cache.Count < 4096)
                Cache.TryAdd(__result, translated);

            __result = translated;
        }
        private static string Translate(string en)
        {
            if (ZhDictionary.En.TryGetValue(en, out var zh))
                return zh;

            // ZhDictionary 没收录的句子再过一遍俄文兜底
            if (RussianFallback.ContainsRussian(en))
                return RussianFallback.Translate(en);

            // 都覆盖不到：保留原文
            return en;
        }
    }
}
