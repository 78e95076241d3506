using System;
using System.Reflection;
using HarmonyLib;
using RoR2;

namespace ItemRouletteChinese
{
    /// <summary>
    /// Rewrites the in-game config menu after ItemRoulette's own localization has
    /// run, because it stores English literals rather than language-table keys.
    /// </summary>
    internal static class ConfigPatches
    {
        /// <summary>
        /// Resolved once in Apply by reflection; left null when RiskOfOptions is absent, and the
        /// postfixes then do nothing.
        /// </summary>
        private static PropertyInfo _nameProp;
        private static PropertyInfo _descriptionProp;

        internal static void Apply(Harmony harmony)
        {
            Type baseOption = AccessTools.TypeByName("RiskOfOptions.Options.BaseOption");
            if (baseOption == null)
            {
                // RiskOfOptions is optional here, so without it the config menu is simply left
                // untranslated.
                return;
            }

            _nameProp = AccessTools.Property(baseOption, "Name");
            _descriptionProp = AccessTools.Property(baseOption, "Description");

            var getName = AccessTools.Method(baseOption, "GetLocalizedName");
            if (getName != null)
            {
                harmony.Patch(getName,
                    postfix: new HarmonyMethod(typeof(ConfigPatches), nameof(NamePostfix)));
            }

            var getDescription = AccessTools.Method(baseOption, "GetLocalizedDescription");
            if (getDescription != null)
            {
                harmony.Patch(getDescription,
                    postfix: new HarmonyMethod(typeof(ConfigPatches), nameof(DescriptionPostfix)));
            }

            var getCategory = AccessTools.PropertyGetter(baseOption, "Category");
            if (getCategory != null)
            {
                harmony.Patch(getCategory,
                    postfix: new HarmonyMethod(typeof(ConfigPatches), nameof(CategoryPostfix)));
            }
        }

        /// <summary>
        /// Looks up by the raw Name property, not by the localized result, so the dictionary key is
        /// the English literal whatever the option's own lookup produced.
        /// </summary>
        private static void NamePostfix(object __instance, ref string __result)
        {
            if (!Plugin.ChineseActive || __instance == null || _nameProp == null)
            {
                return;
            }
            string source = _nameProp.GetValue(__instance, null) as string;
            // Names with no entry keep whatever GetLocalizedName returned.
            if (source != null && ConfigDictionary.Names.TryGetValue(source, out string name))
            {
                __result = name;
            }
        }

        private static void DescriptionPostfix(object __instance, ref string __result)
        {
            if (!Plugin.ChineseActive || __instance == null || _descriptionProp == null)
            {
                return;
            }
            // Same rule as names: the key is the raw Description, and unmapped text is left as
            // returned.
            string source = _descriptionProp.GetValue(__instance, null) as string;
            if (source != null && ConfigDictionary.Descriptions.TryGetValue(source, out string description))
            {
                __result = description;
            }
        }

        /// <summary>
        /// Category has no separate raw property, so the getter's own result is the lookup key.
        /// </summary>
        private static void CategoryPostfix(ref string __result)
        {
            if (!Plugin.ChineseActive || __result == null)
            {
                return;
            }
            if (ConfigDictionary.Sections.TryGetValue(__result, out string section))
            {
                __result = section;
            }
        }
    }
}
