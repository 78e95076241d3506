using System;
using BepInEx;
using BepInEx.Logging;
using HarmonyLib;
using RoR2;

namespace ItemRouletteChinese
{
    /// <summary>
    /// ItemRoulette Chinese language package.
    /// ItemRoulette 的简体中文语言包。
    /// </summary>
    [BepInPlugin(PluginGuid, PluginName, PluginVersion)]
    [BepInDependency(ItemRouletteGuid, BepInDependency.DependencyFlags.HardDependency)]
    public sealed class Plugin : BaseUnityPlugin
    {
        public const string PluginGuid = "Cyrelio.ItemRoulette.Chinese";
        public const string PluginName = "ItemRoulette Chinese Package";
        public const string PluginVersion = "2.1.0";
        public const string ItemRouletteGuid = "com.user.itemroulette";

        internal static ManualLogSource Log { get; private set; }

        // 1 once Chinese has been detected.
        private static int _languageState;

        /// <summary>True when the game's current UI language name starts with "zh".</summary>
        internal static bool ChineseActive
        {
            // Read from every patch on each lookup, so the cached positive result skips the
            // language query.
            get
            {
                if (_languageState == 1)
                {
                    return true;
                }
                try
                {
                    string current = Language.currentLanguageName;
                    // Case-insensitive prefix, so any "zh"-prefixed name, e.g. "zh-CN", counts.
                    if (!string.IsNullOrEmpty(current) && current.StartsWith("zh", StringComparison.OrdinalIgnoreCase))
                    {
                        _languageState = 1;
                        return true;
                    }
                }
                catch
                {
                    // Language not initialised yet; treat it as not enabled.
                }
                return false;
            }
        }

        private void Awake()
        {
            Log = Logger;
            try
            {
                // One Harmony id for all patches; each Apply skips targets it cannot find rather
                // than throwing.
                var harmony = new Harmony(PluginGuid);
                LocalizationPatches.Apply(harmony);
                CasinoPatches.Apply(harmony);
                ConfigPatches.Apply(harmony);
                Log.LogInfo("[ItemRoulette-ZH] 汉化补丁已应用，共 " + ZhDictionary.En.Count +
                            " 条词条（游戏语言为简体中文时生效）。");
            }
            catch (Exception ex)
            {
                Log.LogError("[ItemRoulette-ZH] 汉化初始化失败：" + ex);
            }
            // Outside the try so the language is logged even when patching failed.
            Log.LogInfo("[ItemRoulette-ZH] 当前语言：" + SafeLanguageName());
        }

        /// <summary>
        /// Language may not be ready during Awake, so both a null name and an exception map to the
        /// same placeholder.
        /// </summary>
        private static string SafeLanguageName()
        {
            try
            {
                string current = Language.currentLanguageName;
                return string.IsNullOrEmpty(current) ? "(尚未初始化)" : current;
            }
            catch
            {
                return "(尚未初始化)";
            }
        }
    }
}
