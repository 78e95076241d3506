/*
 * Translates casino button captions into Chinese through Harmony prefixes that rewrite the caption
 * argument before the original drawing method runs. Apply patches the roulette UI's DrawBetButton
 * if that type and method resolve by name. It separately patches Unity's GUI.Button(Rect, string).
 * Each prefix checks Plugin.ChineseActive on every call and does an exact ordinal lookup in its
 * table, leaving unlisted captions unchanged.
 */
using HarmonyLib;
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace ItemRouletteChinese
{
    internal static class CasinoPatches
    {
        /// <summary>
        /// Keys must match the caption exactly, spaces included, so "1-18 (x2)" without spaces
        /// would stay in English.
        /// </summary>
        private static readonly Dictionary<string, string> BetLabels =
            new Dictionary<string, string>(StringComparer.Ordinal)
            {
                ["1 - 18 (x2)"] = "1-18 小 (x2)",
                ["19 - 36 (x2)"] = "19-36 大 (x2)",
                ["1-12 (x3)"] = "第 1 打 (x3)",
                ["13-24 (x3)"] = "第 2 打 (x3)",
                ["25-36 (x3)"] = "第 3 打 (x3)",
            };

        /// <summary>
        /// These entries apply to every GUI.Button(Rect, string) call in the game, so an "All-In"
        /// button drawn anywhere is translated.
        /// </summary>
        private static readonly Dictionary<string, string> GuiTexts =
            new Dictionary<string, string>(StringComparer.Ordinal)
            {
                ["All-In"] = "全押",
            };

        internal static void Apply(Harmony harmony)
        {
            Type casinoType = AccessTools.TypeByName("ItemRoulette.UI.CasinoRouletteUI");
            if (casinoType != null)
            {
                MethodInfo drawBet = AccessTools.Method(casinoType, "DrawBetButton");
                if (drawBet != null)
                {
                    harmony.Patch(drawBet,
                        prefix: new HarmonyMethod(typeof(CasinoPatches), nameof(DrawBetPrefix)));
                }
            }

            try
            {
                MethodInfo guiButton = AccessTools.Method(
                    typeof(GUI), "Button", new[] { typeof(Rect), typeof(string) });
                if (guiButton != null)
                {
                    harmony.Patch(guiButton,
                        prefix: new HarmonyMethod(typeof(CasinoPatches), nameof(GuiButtonPrefix)));
                }
            }
            catch (Exception ex)
            {
                Plugin.Log.LogWarning("[ItemRoulette-ZH] 赌场按钮文本补丁失败：" + ex.Message);
            }
        }

        /// <summary>
        /// Harmony binds label to the original's parameter of that name, so assigning it changes
        /// the argument the original receives, and the void return lets the original always run.
        /// </summary>
        private static void DrawBetPrefix(ref string label)
        {
            if (!Plugin.ChineseActive || label == null)
            {
                return;
            }

            if (BetLabels.TryGetValue(label, out string translated))
            {
                label = translated;
            }
        }

        private static void GuiButtonPrefix(ref string text)
        {
            if (!Plugin.ChineseActive || text == null)
            {
                return;
            }

            if (GuiTexts.TryGetValue(text, out string translated))
            {
                text = translated;
            }
        }
    }
}
