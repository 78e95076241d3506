/*
 * Rewrites the option names, descriptions and category names that the Risk of Options menu shows,
 * using postfixes on BaseOption that swap the returned text for a ConfigDictionary entry. Apply
 * resolves the type by name at run time, so nothing is patched when RiskOfOptions is absent, and
 * it caches the Name and Description property handles for the postfixes to read. Name and
 * description lookups are keyed by the option's raw property value rather than the already
 * localized result, while the category lookup is keyed by the getter's own result.
 */
using System.Reflection;
using HarmonyLib;

namespace ItemRouletteChinese
{
    /// <summary>
    /// 汉化 Risk of Options 里 "Item Roulette" 分区下的模组设置页：
    /// 选项名称、选项描述以及分区名（BaseOption.Category）。
    /// </summary>
    internal static class ConfigPatches
    {
        /// <summary>
        /// Set once in Apply; while null, the name and description postfixes leave the result
        /// untouched.
        /// </summary>
        private static PropertyInfo _nameProp;
        private static PropertyInfo _descriptionProp;

        internal static void Apply(Harmony harmony)
        {
            var baseOption = AccessTools.TypeByName("RiskOfOptions.Options.BaseOption");
            if (baseOption == null)
                return; // RiskOfOptions 未安装，跳过

            _nameProp = AccessTools.Property(baseOption, "Name");
            _descriptionProp = AccessTools.Property(baseOption, "Description");

            var getName = AccessTools.Method(baseOption, "GetLocalizedName");
            if (getName != null)
                harmony.Patch(getName, postfix: new HarmonyMethod(typeof(ConfigPatches), nameof(NamePostfix)));

            var getDesc = AccessTools.Method(baseOption, "GetLocalizedDescription");
            if (getDesc != null)
                harmony.Patch(getDesc, postfix: new HarmonyMethod(typeof(ConfigPatches), nameof(DescriptionPostfix)));

            var categoryGetter = AccessTools.PropertyGetter(baseOption, "Category");
            if (categoryGetter != null)
                harmony.Patch(categoryGetter, postfix: new HarmonyMethod(typeof(ConfigPatches), nameof(CategoryPostfix)));
        }

        private static void NamePostfix(object __instance, ref string __result)
        {
            if (!Plugin.ChineseActive || __instance == null || _nameProp == null)
                return;
            // Keys are matched against the raw Name, so an option whose name is not in Names keeps
            // whatever GetLocalizedName returned.
            if (_nameProp.GetValue(__instance, null) is string raw && ConfigDictionary.Names.TryGetValue(raw, out var zh))
                __result = zh;
        }

        private static void DescriptionPostfix(object __instance, ref string __result)
        {
            if (!Plugin.ChineseActive || __instance == null || _descriptionProp == null)
                return;
            if (_descriptionProp.GetValue(__instance, null) is string raw && ConfigDictionary.Descriptions.TryGetValue(raw, out var zh))
                __result = zh;
        }

        private static void CategoryPostfix(ref string __result)
        {
            if (!Plugin.ChineseActive || __result == null)
                return;
            if (ConfigDictionary.Sections.TryGetValue(__result, out var zh))
                __result = zh;
        }
    }
}
