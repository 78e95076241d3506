/*
 * Replaces two fixed labels in the roulette window's hand-drawn GUI by rewriting the text argument
 * in prefixes on CasinoRouletteUI's drawing methods, before the original code draws it.
 */
using HarmonyLib;

namespace ItemRouletteChinese
{
    /// <summary>
    /// 汉化主轮盘 UI（CasinoRouletteUI）里的 OnGUI 直接绘制文本：
    /// 统一按钮 &quot;[ SPIN ]&quot;、筹码下注按钮 &quot;MAX&quot;。
    /// 语言文件覆盖不了这些硬编码的 GUI 文本，因此用 prefix 按原文匹配后替换。
    /// </summary>
    internal static class GuiTextPatches
    {
        internal static void Apply(Harmony harmony)
        {
            var ui = AccessTools.TypeByName("ItemRoulette.UI.CasinoRouletteUI");
            if (ui == null)
                return;

            var draw = AccessTools.Method(ui, "DrawUnifiedButton");
            if (draw != null)
                harmony.Patch(draw, prefix: new HarmonyMethod(typeof(GuiTextPatches), nameof(UnifiedButtonPrefix)));

            var chip = AccessTools.Method(ui, "DrawChipSelectorButton");
            if (chip != null)
                harmony.Patch(chip, prefix: new HarmonyMethod(typeof(GuiTextPatches), nameof(ChipButtonPrefix)));
        }

        /// <summary>
        /// Harmony binds this argument by name, so the parameter must stay named text to match
        /// DrawUnifiedButton's own parameter.
        /// </summary>
        private static void UnifiedButtonPrefix(ref string text)
        {
            if (!Plugin.ChineseActive || text == null)
                return;
            // 只替换文本恰好为 "[ SPIN ]" 的按钮。
            if (text == "[ SPIN ]")
                text = "[ 旋转 ]";
        }

        private static void ChipButtonPrefix(ref string label)
        {
            if (!Plugin.ChineseActive || label == null)
                return;
            // Plain ordinal equality, so variants such as Max or MAX with a trailing space are
            // drawn unchanged.
            if (label == "MAX")
                label = "最大";
        }
    }
}
