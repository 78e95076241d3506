/*
 * Entry point of the BepInEx plugin: Awake installs every Harmony patch group, and Start writes
 * the ZhTokenTable strings into the game's current language. All patches stay installed regardless
 * of language. Each one checks ChineseActive when it runs, so the translations take effect only
 * while the game language name starts with zh.
 */
using System;
using BepInEx;
using BepInEx.Logging;
using HarmonyLib;
using RoR2;

namespace ItemRouletteChinese
{
    [BepInPlugin(PluginGuid, PluginName, PluginVersion)]
    [BepInDependency(ItemRouletteGuid)]
    public sealed class Plugin : BaseUnityPlugin
    {
        public const string PluginGuid = "Cyrelio.ItemRoulette.Chinese";
        public const string PluginName = "ItemRoulette Chinese Package";
        public const string PluginVersion = "2.3.0";

        public const string ItemRouletteGuid = "com.user.itemroulette";

        internal static ManualLogSource Log { get; private set; }

        // 缓存语言状态，确认为中文后不再读取 Language.currentLanguageName。
        private static int _languageState; // 1=中文

        internal static bool ChineseActive
        {
            get
            {
                // Only the positive answer is cached, so once Chinese is detected it stays active
                // for the rest of the session even if the language changes; until then every call
                // rereads the language name.
                if (_languageState == 1)
                    return true;

                try
                {
                    var name = Language.currentLanguageName;
                    if (!string.IsNullOrEmpty(name))
                    {
                        // Case-insensitive prefix test, so a name such as zh-CN or ZH counts as
                        // Chinese.
                        if (name.StartsWith("zh", StringComparison.OrdinalIgnoreCase))
                        {
                            _languageState = 1;
                            return true;
                        }
                    }
                }
                catch
                {
                }

                return false;
            }
        }

        private void Awake()
        {
            // Assigned before any Apply call because the patch classes log through Plugin.Log.
            Log = Logger;

            try
            {
                // All groups share one try block, so an exception in one Apply skips every group
                // listed after it.
                var harmony = new Harmony(PluginGuid);
                LocalizationPatches.Apply(harmony);
                CasinoPatches.Apply(harmony);
                ConfigPatches.Apply(harmony);
                TokenInjectPatches.Apply(harmony);  // Language.SetStringByToken 前缀：token 覆盖保护
                GuiTextPatches.Apply(harmony);      // 轮盘 UI 自绘 GUI 文本（SPIN / MAX）
                Log.LogInfo($"[ItemRoulette-ZH] 汉化补丁已应用，共 {ZhDictionary.En.Count} 条词条（游戏语言为简体中文时生效）。");
            }
            catch (Exception e)
            {
                Log.LogError("[ItemRoulette-ZH] 汉化初始化失败：" + e);
            }

            Log.LogInfo("[ItemRoulette-ZH] 当前语言：" + SafeLanguageName());
        }

        // 语言表显式覆盖：用 Language.SetStringByToken 把 ZhTokenTable 里的中文
        // 写入当前语言，覆盖已有的 token。
        private void Start()
        {
            // Checked once when Unity calls Start; if the language is not Chinese yet, no tokens
            // are injected and nothing retries later.
            if (!ChineseActive)
                return;

            try
            {
                var lang = Language.currentLanguage;
                if (lang == null)
                    return;

                foreach (var kv in ZhTokenTable.Tokens)
                    lang.SetStringByToken(kv.Key, kv.Value);

                Log.LogInfo($"[ItemRoulette-ZH] 已向当前语言注入 {ZhTokenTable.Tokens.Count} 条中文 token。");
            }
            catch (Exception e)
            {
                Log.LogWarning($"[ItemRoulette-ZH] 注入中文 token 失败：{e.Message}");
            }
        }

        private static string SafeLanguageName()
        {
            try
            {
                var name = Language.currentLanguageName;
                return string.IsNullOrEmpty(name) ? "(尚未初始化)" : name;
            }
            catch
            {
                return "(尚未初始化)";
            }
        }
    }
}
