/*
 * Makes Language.SetStringByToken store the ZhTokenTable text for ITEMROULETTE_ tokens while
 * Chinese is active, whichever caller or language file supplies the value.
 */
using System;
using HarmonyLib;
using RoR2;

namespace ItemRouletteChinese
{
    /// <summary>
    /// 保护中文 token 不被其他语言文件的值覆盖：
    /// 在 Language.SetStringByToken 加前缀，只要是 ITEMROULETTE_ 前缀的 token，
    /// 且 ZhTokenTable 里有对应条目，就用中文值替换传入的值。
    /// </summary>
    internal static class TokenInjectPatches
    {
        internal static void Apply(Harmony harmony)
        {
            var setByToken = AccessTools.Method(typeof(Language), "SetStringByToken",
                new[] { typeof(string), typeof(string) });
            if (setByToken == null)
            {
                Plugin.Log.LogWarning("[ItemRoulette-ZH] 未找到 Language.SetStringByToken，token 覆盖保护未启用。");
                return;
            }

            harmony.Patch(setByToken,
                prefix: new HarmonyMethod(typeof(TokenInjectPatches), nameof(Prefix)));
        }

        /// <summary>
        /// The parameter names token and localizedString must match SetStringByToken's own names
        /// for Harmony to bind them; tokens without a table entry keep their supplied value.
        /// </summary>
        private static void Prefix(string token, ref string localizedString)
        {
            if (!Plugin.ChineseActive || string.IsNullOrEmpty(token))
                return;
            // Ordinal, case-sensitive prefix check.
            if (!token.StartsWith("ITEMROULETTE_", StringComparison.Ordinal))
                return;
            if (ZhTokenTable.Tokens.TryGetValue(token, out var zh))
                localizedString = zh;
        }
    }
}
